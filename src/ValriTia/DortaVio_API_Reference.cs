/*
 * Declares serializable record classes that a data contract serializer maps to and from
 * lower-case, underscore-separated member names such as shop_id and regist_date. Seven of the
 * eight classes carry DataContract; Version does not. Each public property only reads or writes
 * its own private backing field, with no checks, conversions or computed values, so the classes
 * hold whatever the serializer or caller stores. No class calls another or shares state. The only
 * link between them is the repeated wire names, such as shop_id, sub_content_id, template_id,
 * regist_date and update_date, which every reader and writer of this data must spell the same way.
 */
namespace ValriTia {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Opts the class into data contract serialization. Only members marked DataMember are written
    /// or read. No Namespace is given, so the contract namespace comes from the CLR namespace
    /// ValriTia. No member sets Order, so an XML serializer emits the members in ordinal order of
    /// their Name values: regist_date, theme_id, theme_type, update_date, write_date. The
    /// serializer compares these names ordinally, so theme_id comes before theme_type because 'i'
    /// is less than 't'. An XML reader expects that sequence.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TimeRankEntity : object {
        
        /// <summary>
        /// Backing store for ThemeID. It is 0 until set, and it stays 0 when a deserialized
        /// document has no theme_id element, because IsRequired is left false.
        /// </summary>
        private long ThemeIDField;
        
        /// <summary>
        /// A DateTime backing field defaults to DateTime.MinValue. A record read without write_date
        /// therefore reports MinValue rather than null, and callers cannot tell a missing date from
        /// that minimum value.
        /// </summary>
        private System.DateTime WriteDateField;
        
        /// <summary>
        /// String backing fields start as null, so ThemeType is null both when it was never set and
        /// when the incoming data omits theme_type.
        /// </summary>
        private string ThemeTypeField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        /// <summary>
        /// The wire name theme_id is fixed by the attribute's Name argument. Renaming the C#
        /// property leaves the serialized form unchanged, but changing Name breaks data written
        /// under the old name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="theme_id")]
        public long ThemeID {
            get {
                return this.ThemeIDField;
            }
            // The setter stores any value as given, including 0 or a negative number, so any range
            // rules must be enforced by the code that fills the record.
            set {
                this.ThemeIDField = value;
            }
        }
        
        /// <summary>
        /// EmitDefaultValue is left at its default of true. An unset WriteDate is therefore still
        /// written out, carrying the DateTime.MinValue value, rather than being skipped.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="write_date")]
        public System.DateTime WriteDate {
            get {
                return this.WriteDateField;
            }
            set {
                this.WriteDateField = value;
            }
        }
        
        /// <summary>
        /// ThemeType is carried as free text. The class does not restrict which strings it accepts.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="theme_type")]
        public string ThemeType {
            get {
                return this.ThemeTypeField;
            }
            set {
                this.ThemeTypeField = value;
            }
        }
        
        /// <summary>
        /// Like every DataContract class here, this record ends its property list with regist_date
        /// and update_date. Neither setter relates the two values, so an update date earlier than
        /// the registration date is stored without complaint.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
    /// <summary>
    /// Serializable shop content record. Its serialized member order is alphabetical by wire name:
    /// end_date, end_flg, genre_id, main_image, pr, regist_date, shop_id, start_date, start_flg,
    /// sub_content_id, template_id, template_name, update_date.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class SaishinEntity : object {
        
        /// <summary>
        /// A long identifier field that is 0 until assigned. It is typed the same as shop_id in the
        /// other shop-keyed records, so values pass between them without conversion.
        /// </summary>
        private long ShopIDField;
        
        /// <summary>
        /// SubContentID is a string while TemplateID is an int. A numeric-looking value such as "5"
        /// arriving for sub_content_id stays text and is compared as text by any consumer.
        /// </summary>
        private string SubContentIDField;
        
        private int TemplateIDField;
        
        private string TemplateNameField;
        
        private string MainImageField;
        
        private string GenreIDField;
        
        private string PRField;
        
        /// <summary>
        /// The flag fields are strings rather than booleans. Any text, null or an empty string is
        /// stored unchanged, and this class never relates a flag to its matching date field.
        /// </summary>
        private string StartFlgField;
        
        /// <summary>
        /// StartDate and EndDate are independent DateTime values. Nothing checks that StartDate is
        /// before EndDate, and an unset one reads as DateTime.MinValue.
        /// </summary>
        private System.DateTime StartDateField;
        
        private string EndFlgField;
        
        private System.DateTime EndDateField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="shop_id")]
        public long ShopID {
            get {
                return this.ShopIDField;
            }
            set {
                this.ShopIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="sub_content_id")]
        public string SubContentID {
            get {
                return this.SubContentIDField;
            }
            set {
                this.SubContentIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="template_id")]
        public int TemplateID {
            get {
                return this.TemplateIDField;
            }
            set {
                this.TemplateIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="template_name")]
        public string TemplateName {
            get {
                return this.TemplateNameField;
            }
            set {
                this.TemplateNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="main_image")]
        public string MainImage {
            get {
                return this.MainImageField;
            }
            set {
                this.MainImageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="genre_id")]
        public string GenreID {
            get {
                return this.GenreIDField;
            }
            set {
                this.GenreIDField = value;
            }
        }
        
        /// <summary>
        /// The wire name pr is lower case while the property is PR. Only the attribute's Name
        /// decides what appears in serialized data.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="pr")]
        public string PR {
            get {
                return this.PRField;
            }
            set {
                this.PRField = value;
            }
        }
        
        /// <summary>
        /// start_flg and start_date travel as two separate members. A sender can supply one without
        /// the other, and the record will hold a default for whichever is missing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="start_flg")]
        public string StartFlg {
            get {
                return this.StartFlgField;
            }
            set {
                this.StartFlgField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="start_date")]
        public System.DateTime StartDate {
            get {
                return this.StartDateField;
            }
            set {
                this.StartDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="end_flg")]
        public string EndFlg {
            get {
                return this.EndFlgField;
            }
            set {
                this.EndFlgField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="end_date")]
        public System.DateTime EndDate {
            get {
                return this.EndDateField;
            }
            set {
                this.EndDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
    /// <summary>
    /// Serializable message record that shares shop_id, sub_content_id, template_id and
    /// template_name with the content record above. Its C# property names differ from its wire
    /// names in one place, HotpepperMessage.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class HotpepperMessageEntity : object {
        
        private long ShopIDField;
        
        private string SubContentIDField;
        
        private int TemplateIDField;
        
        private string TemplateNameField;
        
        /// <summary>
        /// Backing store for the text sent under the wire name message, not under the field's own
        /// name.
        /// </summary>
        private string HotpepperMessageField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="shop_id")]
        public long ShopID {
            get {
                return this.ShopIDField;
            }
            set {
                this.ShopIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="sub_content_id")]
        public string SubContentID {
            get {
                return this.SubContentIDField;
            }
            set {
                this.SubContentIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="template_id")]
        public int TemplateID {
            get {
                return this.TemplateIDField;
            }
            set {
                this.TemplateIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="template_name")]
        public string TemplateName {
            get {
                return this.TemplateNameField;
            }
            set {
                this.TemplateNameField = value;
            }
        }
        
        /// <summary>
        /// The serialized name is just "message". Code that reads the raw data must look for
        /// message, not hotpepper_message. Changing this Name would stop existing payloads from
        /// filling the property.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="message")]
        public string HotpepperMessage {
            get {
                return this.HotpepperMessageField;
            }
            set {
                this.HotpepperMessageField = value;
            }
        }
        
        /// <summary>
        /// Timestamps follow the same pattern as the other records. They are plain settable values
        /// with MinValue as the default, and nothing updates them automatically when other
        /// properties change.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
    /// <summary>
    /// Version has no DataContract attribute and no DataMember markings. A data contract serializer
    /// would fall back to treating its public read/write property FileVersion as a member under its
    /// C# name, unlike the snake_case names used by the other classes.
    /// </summary>
    public class Version : object {
        
        /// <summary>
        /// Holds the version text exactly as assigned. It is null until set, and nothing parses or
        /// validates its format.
        /// </summary>
        private string FileVersionField;
        
        /// <summary>
        /// Serialized, if at all, under the name FileVersion. Renaming this property therefore
        /// changes its wire name, unlike the attributed properties in the other classes.
        /// </summary>
        public string FileVersion {
            get {
                return this.FileVersionField;
            }
            set {
                this.FileVersionField = value;
            }
        }
    }
    /// <summary>
    /// Serializable counter record keyed by shop_id and content_id. Member order on the wire is
    /// content_id, regist_date, shop_id, update_count, update_date.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class UpdateCountEntity : object {
        
        private long ShopIDField;
        
        private string ContentIDField;
        
        /// <summary>
        /// The count is a 32-bit int. The setter accepts any int, including negatives. Arithmetic
        /// that callers do before storing follows C# int overflow rules: for example, int.MaxValue
        /// plus 1 wraps to int.MinValue in an unchecked context.
        /// </summary>
        private int CountField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="shop_id")]
        public long ShopID {
            get {
                return this.ShopIDField;
            }
            set {
                this.ShopIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="content_id")]
        public string ContentID {
            get {
                return this.ContentIDField;
            }
            set {
                this.ContentIDField = value;
            }
        }
        
        /// <summary>
        /// The wire name update_count differs from the property name Count. Serialized data and
        /// queries over it must use update_count.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_count")]
        public int Count {
            get {
                return this.CountField;
            }
            set {
                this.CountField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
    /// <summary>
    /// Serializable timer record. It combines the content_id key used by the counter record with
    /// the sub_content_id and template_id keys used by the content and message records.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TimerEntity : object {
        
        private long ShopIDField;
        
        private string ContentIDField;
        
        /// <summary>
        /// TimerID is an int, so it defaults to 0 when absent from incoming data. A real timer
        /// whose id is 0 cannot be told apart from a missing one.
        /// </summary>
        private int TimerIDField;
        
        /// <summary>
        /// The time is kept as a string, not a DateTime or TimeSpan. Any parsing and format
        /// agreement is left to the code that reads the record.
        /// </summary>
        private string TimeField;
        
        private string SubContentIDField;
        
        private int TemplateIDField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="shop_id")]
        public long ShopID {
            get {
                return this.ShopIDField;
            }
            set {
                this.ShopIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="content_id")]
        public string ContentID {
            get {
                return this.ContentIDField;
            }
            set {
                this.ContentIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="timer_id")]
        public int TimerID {
            get {
                return this.TimerIDField;
            }
            set {
                this.TimerIDField = value;
            }
        }
        
        /// <summary>
        /// The wire member named time carries the raw string from TimeField unchanged in both
        /// directions.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="time")]
        public string Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }
        
        /// <summary>
        /// Unlike shop_id, both sub_content_id and content_id are strings here. null and an empty
        /// string stay distinct after a round trip.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="sub_content_id")]
        public string SubContentID {
            get {
                return this.SubContentIDField;
            }
            set {
                this.SubContentIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="template_id")]
        public int TemplateID {
            get {
                return this.TemplateIDField;
            }
            set {
                this.TemplateIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
    /// <summary>
    /// Serializable server record keyed by an int server_id. Its member order on the wire is
    /// control_panel_url, ip_address, regist_date, server_id, server_note, server_state,
    /// update_date, user_id, user_password.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ServerMasterEntity : object {
        
        private int ServerIDField;
        
        /// <summary>
        /// The address is a plain string. It is not parsed into an address type, so any text is
        /// accepted and kept.
        /// </summary>
        private string IPAddressField;
        
        private string UserIDField;
        
        private string UserPasswordField;
        
        private string ControlPanelUrlField;
        
        /// <summary>
        /// ServerState is free text rather than an enum, so the class does not limit which state
        /// values can be stored.
        /// </summary>
        private string ServerStateField;
        
        private string ServerNoteField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="server_id")]
        public int ServerID {
            get {
                return this.ServerIDField;
            }
            set {
                this.ServerIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="ip_address")]
        public string IPAddress {
            get {
                return this.IPAddressField;
            }
            set {
                this.IPAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="user_id")]
        public string UserID {
            get {
                return this.UserIDField;
            }
            set {
                this.UserIDField = value;
            }
        }
        
        /// <summary>
        /// UserPassword is an ordinary DataMember. Whatever string is assigned is included when the
        /// record is serialized, because it has no special handling.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="user_password")]
        public string UserPassword {
            get {
                return this.UserPasswordField;
            }
            set {
                this.UserPasswordField = value;
            }
        }
        
        /// <summary>
        /// ControlPanelUrl is kept as an unvalidated string. Nothing converts it to a Uri or checks
        /// its form.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="control_panel_url")]
        public string ControlPanelUrl {
            get {
                return this.ControlPanelUrlField;
            }
            set {
                this.ControlPanelUrlField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="server_state")]
        public string ServerState {
            get {
                return this.ServerStateField;
            }
            set {
                this.ServerStateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="server_note")]
        public string ServerNote {
            get {
                return this.ServerNoteField;
            }
            set {
                this.ServerNoteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
    /// <summary>
    /// Serializable customer record with the largest member set in this namespace. It holds several
    /// date members, all DateTime values without nullability, plus string and int fields. The first
    /// member in wire order is belmenia_id.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class CustomerMasterEntity : object {
        
        /// <summary>
        /// The customer key is a string, unlike the numeric shop_id and server_id keys in the other
        /// records.
        /// </summary>
        private string BelmeniaIDField;
        
        private string BelmeniaPasswordField;
        
        private string CustomerNameField;
        
        /// <summary>
        /// ShopNum and ChangeShopNum are separate ints. The class never compares, adds or limits
        /// them, so any pair of values, including negatives, is stored.
        /// </summary>
        private int ShopNumField;
        
        private System.DateTime OrderDateField;
        
        private int ChangeShopNumField;
        
        private string CustomerTantouNameField;
        
        private string CustomerAddressField;
        
        private string CustomerTelField;
        
        private string CustomerMailField;
        
        private string EigyoTantouNameField;
        
        private string DairitenNameField;
        
        /// <summary>
        /// Each of these date fields reads as DateTime.MinValue until assigned. A consumer checking
        /// whether a date has been set must compare against MinValue, because the type cannot hold
        /// null.
        /// </summary>
        private System.DateTime DounyuDateField;
        
        private System.DateTime KakuninDateField;
        
        private System.DateTime OtameshiEndDateField;
        
        private System.DateTime KakinDateField;
        
        private System.DateTime TouketsuDateField;
        
        private System.DateTime OchiDateField;
        
        private System.DateTime DeleteDateField;
        
        private string OchiTantouNameField;
        
        private string DeleteTantouNameField;
        
        private System.DateTime RegistDateField;
        
        private System.DateTime UpdateDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="belmenia_id")]
        public string BelmeniaID {
            get {
                return this.BelmeniaIDField;
            }
            set {
                this.BelmeniaIDField = value;
            }
        }
        
        /// <summary>
        /// Like UserPassword in the server record, this is a normal serialized member, so its value
        /// appears in serialized output as assigned.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="belmenia_password")]
        public string BelmeniaPassword {
            get {
                return this.BelmeniaPasswordField;
            }
            set {
                this.BelmeniaPasswordField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="customer_name")]
        public string CustomerName {
            get {
                return this.CustomerNameField;
            }
            set {
                this.CustomerNameField = value;
            }
        }
        
        /// <summary>
        /// shop_num and change_shop_num are independent wire members. A payload missing either one
        /// leaves that property at 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="shop_num")]
        public int ShopNum {
            get {
                return this.ShopNumField;
            }
            set {
                this.ShopNumField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="order_date")]
        public System.DateTime OrderDate {
            get {
                return this.OrderDateField;
            }
            set {
                this.OrderDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="change_shop_num")]
        public int ChangeShopNum {
            get {
                return this.ChangeShopNumField;
            }
            set {
                this.ChangeShopNumField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="customer_tantou_name")]
        public string CustomerTantouName {
            get {
                return this.CustomerTantouNameField;
            }
            set {
                this.CustomerTantouNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="customer_address")]
        public string CustomerAddress {
            get {
                return this.CustomerAddressField;
            }
            set {
                this.CustomerAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="customer_tel")]
        public string CustomerTel {
            get {
                return this.CustomerTelField;
            }
            set {
                this.CustomerTelField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="customer_mail")]
        public string CustomerMail {
            get {
                return this.CustomerMailField;
            }
            set {
                this.CustomerMailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="eigyo_tantou_name")]
        public string EigyoTantouName {
            get {
                return this.EigyoTantouNameField;
            }
            set {
                this.EigyoTantouNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="dairiten_name")]
        public string DairitenName {
            get {
                return this.DairitenNameField;
            }
            set {
                this.DairitenNameField = value;
            }
        }
        
        /// <summary>
        /// These date members are all independent. The setters enforce no order among them; for
        /// example, a delete_date earlier than order_date is accepted.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="dounyu_date")]
        public System.DateTime DounyuDate {
            get {
                return this.DounyuDateField;
            }
            set {
                this.DounyuDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="kakunin_date")]
        public System.DateTime KakuninDate {
            get {
                return this.KakuninDateField;
            }
            set {
                this.KakuninDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="otameshi_end_date")]
        public System.DateTime OtameshiEndDate {
            get {
                return this.OtameshiEndDateField;
            }
            set {
                this.OtameshiEndDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="kakin_date")]
        public System.DateTime KakinDate {
            get {
                return this.KakinDateField;
            }
            set {
                this.KakinDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="touketsu_date")]
        public System.DateTime TouketsuDate {
            get {
                return this.TouketsuDateField;
            }
            set {
                this.TouketsuDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="ochi_date")]
        public System.DateTime OchiDate {
            get {
                return this.OchiDateField;
            }
            set {
                this.OchiDateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="delete_date")]
        public System.DateTime DeleteDate {
            get {
                return this.DeleteDateField;
            }
            set {
                this.DeleteDateField = value;
            }
        }
        
        /// <summary>
        /// The names ochi_tantou_name and delete_tantou_name are used exactly as given by the
        /// attribute. Their spelling must match on both sides of any exchange.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ochi_tantou_name")]
        public string OchiTantouName {
            get {
                return this.OchiTantouNameField;
            }
            set {
                this.OchiTantouNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="delete_tantou_name")]
        public string DeleteTantouName {
            get {
                return this.DeleteTantouNameField;
            }
            set {
                this.DeleteTantouNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="regist_date")]
        public System.DateTime RegistDate {
            get {
                return this.RegistDateField;
            }
            set {
                this.RegistDateField = value;
            }
        }
        
        /// <summary>
        /// update_date closes the list of DataMembers here as in every attributed class. With
        /// alphabetical ordering it is also the last element an XML serializer writes for this
        /// type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="update_date")]
        public System.DateTime UpdateDate {
            get {
                return this.UpdateDateField;
            }
            set {
                this.UpdateDateField = value;
            }
        }
    }
}
