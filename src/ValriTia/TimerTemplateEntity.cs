using System;
using System.Runtime.Serialization;

namespace ValriTia {
    /// <summary>タイマーテンプレート情報エンティティ</summary>
    [DataContract]
    public class TimerTemplateEntity {
        /// <summary>店コード</summary>
        [DataMember(Name = "shop_id")]
        public long ShopID { get; set; }

        /// <summary>コンテンツID</summary>
        [DataMember(Name = "content_id")]
        public string ContentID { get; set; }

        /// <summary>曜日ID</summary>
        [DataMember(Name = "youbi_id")]
        public string YoubiID { get; set; }

        /// <summary>有効フラグ</summary>
        [DataMember(Name = "valid")]
        public bool Valid { get; set; }

        /// <summary>時刻1</summary>
        [DataMember(Name = "time1")]
        public string Time1 { get; set; }

        /// <summary>時刻2</summary>
        [DataMember(Name = "time2")]
        public string Time2 { get; set; }

        /// <summary>時刻3</summary>
        [DataMember(Name = "time3")]
        public string Time3 { get; set; }

        /// <summary>時刻4</summary>
        [DataMember(Name = "time4")]
        public string Time4 { get; set; }

        /// <summary>時刻5</summary>
        [DataMember(Name = "time5")]
        public string Time5 { get; set; }

        /// <summary>時刻6</summary>
        [DataMember(Name = "time6")]
        public string Time6 { get; set; }

        /// <summary>時刻7</summary>
        [DataMember(Name = "time7")]
        public string Time7 { get; set; }

        /// <summary>時刻8</summary>
        [DataMember(Name = "time8")]
        public string Time8 { get; set; }

        /// <summary>時刻9</summary>
        [DataMember(Name = "time9")]
        public string Time9 { get; set; }

        /// <summary>時刻10</summary>
        [DataMember(Name = "time10")]
        public string Time10 { get; set; }

        /// <summary>時刻11</summary>
        [DataMember(Name = "time11")]
        public string Time11 { get; set; }

        /// <summary>時刻12</summary>
        [DataMember(Name = "time12")]
        public string Time12 { get; set; }

        /// <summary>時刻13</summary>
        [DataMember(Name = "time13")]
        public string Time13 { get; set; }

        /// <summary>時刻14</summary>
        [DataMember(Name = "time14")]
        public string Time14 { get; set; }

        /// <summary>時刻15</summary>
        [DataMember(Name = "time15")]
        public string Time15 { get; set; }

        /// <summary>時刻16</summary>
        [DataMember(Name = "time16")]
        public string Time16 { get; set; }

        /// <summary>時刻17</summary>
        [DataMember(Name = "time17")]
        public string Time17 { get; set; }

        /// <summary>時刻18</summary>
        [DataMember(Name = "time18")]
        public string Time18 { get; set; }

        /// <summary>時刻19</summary>
        [DataMember(Name = "time19")]
        public string Time19 { get; set; }

        /// <summary>時刻20</summary>
        [DataMember(Name = "time20")]
        public string Time20 { get; set; }

        /// <summary>時刻21</summary>
        [DataMember(Name = "time21")]
        public string Time21 { get; set; }

        /// <summary>時刻22</summary>
        [DataMember(Name = "time22")]
        public string Time22 { get; set; }

        /// <summary>時刻23</summary>
        [DataMember(Name = "time23")]
        public string Time23 { get; set; }

        /// <summary>時刻24</summary>
        [DataMember(Name = "time24")]
        public string Time24 { get; set; }

        /// <summary>サブコンテンツID1</summary>
        [DataMember(Name = "sub_content_id1")]
        public string SubContentID1 { get; set; }

        /// <summary>サブコンテンツID2</summary>
        [DataMember(Name = "sub_content_id2")]
        public string SubContentID2 { get; set; }

        /// <summary>サブコンテンツID3</summary>
        [DataMember(Name = "sub_content_id3")]
        public string SubContentID3 { get; set; }

        /// <summary>サブコンテンツID4</summary>
        [DataMember(Name = "sub_content_id4")]
        public string SubContentID4 { get; set; }

        /// <summary>サブコンテンツID5</summary>
        [DataMember(Name = "sub_content_id5")]
        public string SubContentID5 { get; set; }

        /// <summary>サブコンテンツID6</summary>
        [DataMember(Name = "sub_content_id6")]
        public string SubContentID6 { get; set; }

        /// <summary>サブコンテンツID7</summary>
        [DataMember(Name = "sub_content_id7")]
        public string SubContentID7 { get; set; }

        /// <summary>サブコンテンツID8</summary>
        [DataMember(Name = "sub_content_id8")]
        public string SubContentID8 { get; set; }

        /// <summary>サブコンテンツID9</summary>
        [DataMember(Name = "sub_content_id9")]
        public string SubContentID9 { get; set; }

        /// <summary>サブコンテンツID10</summary>
        [DataMember(Name = "sub_content_id10")]
        public string SubContentID10 { get; set; }

        /// <summary>サブコンテンツID11</summary>
        [DataMember(Name = "sub_content_id11")]
        public string SubContentID11 { get; set; }

        /// <summary>サブコンテンツID12</summary>
        [DataMember(Name = "sub_content_id12")]
        public string SubContentID12 { get; set; }

        /// <summary>サブコンテンツID13</summary>
        [DataMember(Name = "sub_content_id13")]
        public string SubContentID13 { get; set; }

        /// <summary>サブコンテンツID14</summary>
        [DataMember(Name = "sub_content_id14")]
        public string SubContentID14 { get; set; }

        /// <summary>サブコンテンツID15</summary>
        [DataMember(Name = "sub_content_id15")]
        public string SubContentID15 { get; set; }

        /// <summary>サブコンテンツID16</summary>
        [DataMember(Name = "sub_content_id16")]
        public string SubContentID16 { get; set; }

        /// <summary>サブコンテンツID17</summary>
        [DataMember(Name = "sub_content_id17")]
        public string SubContentID17 { get; set; }

        /// <summary>サブコンテンツID18</summary>
        [DataMember(Name = "sub_content_id18")]
        public string SubContentID18 { get; set; }

        /// <summary>サブコンテンツID19</summary>
        [DataMember(Name = "sub_content_id19")]
        public string SubContentID19 { get; set; }

        /// <summary>サブコンテンツID20</summary>
        [DataMember(Name = "sub_content_id20")]
        public string SubContentID20 { get; set; }

        /// <summary>サブコンテンツID21</summary>
        [DataMember(Name = "sub_content_id21")]
        public string SubContentID21 { get; set; }

        /// <summary>サブコンテンツID22</summary>
        [DataMember(Name = "sub_content_id22")]
        public string SubContentID22 { get; set; }

        /// <summary>サブコンテンツID23</summary>
        [DataMember(Name = "sub_content_id23")]
        public string SubContentID23 { get; set; }

        /// <summary>サブコンテンツID24</summary>
        [DataMember(Name = "sub_content_id24")]
        public string SubContentID24 { get; set; }

        /// <summary>テンプレートID1</summary>
        [DataMember(Name = "template_id1")]
        public int TemplateID1 { get; set; }

        /// <summary>テンプレートID2</summary>
        [DataMember(Name = "template_id2")]
        public int TemplateID2 { get; set; }

        /// <summary>テンプレートID3</summary>
        [DataMember(Name = "template_id3")]
        public int TemplateID3 { get; set; }

        /// <summary>テンプレートID4</summary>
        [DataMember(Name = "template_id4")]
        public int TemplateID4 { get; set; }

        /// <summary>テンプレートID5</summary>
        [DataMember(Name = "template_id5")]
        public int TemplateID5 { get; set; }

        /// <summary>テンプレートID6</summary>
        [DataMember(Name = "template_id6")]
        public int TemplateID6 { get; set; }

        /// <summary>テンプレートID7</summary>
        [DataMember(Name = "template_id7")]
        public int TemplateID7 { get; set; }

        /// <summary>テンプレートID8</summary>
        [DataMember(Name = "template_id8")]
        public int TemplateID8 { get; set; }

        /// <summary>テンプレートID9</summary>
        [DataMember(Name = "template_id9")]
        public int TemplateID9 { get; set; }

        /// <summary>テンプレートID10</summary>
        [DataMember(Name = "template_id10")]
        public int TemplateID10 { get; set; }

        /// <summary>テンプレートID11</summary>
        [DataMember(Name = "template_id11")]
        public int TemplateID11 { get; set; }

        /// <summary>テンプレートID12</summary>
        [DataMember(Name = "template_id12")]
        public int TemplateID12 { get; set; }

        /// <summary>テンプレートID13</summary>
        [DataMember(Name = "template_id13")]
        public int TemplateID13 { get; set; }

        /// <summary>テンプレートID14</summary>
        [DataMember(Name = "template_id14")]
        public int TemplateID14 { get; set; }

        /// <summary>テンプレートID15</summary>
        [DataMember(Name = "template_id15")]
        public int TemplateID15 { get; set; }

        /// <summary>テンプレートID16</summary>
        [DataMember(Name = "template_id16")]
        public int TemplateID16 { get; set; }

        /// <summary>テンプレートID17</summary>
        [DataMember(Name = "template_id17")]
        public int TemplateID17 { get; set; }

        /// <summary>テンプレートID18</summary>
        [DataMember(Name = "template_id18")]
        public int TemplateID18 { get; set; }

        /// <summary>テンプレートID19</summary>
        [DataMember(Name = "template_id19")]
        public int TemplateID19 { get; set; }

        /// <summary>テンプレートID20</summary>
        [DataMember(Name = "template_id20")]
        public int TemplateID20 { get; set; }

        /// <summary>テンプレートID21</summary>
        [DataMember(Name = "template_id21")]
        public int TemplateID21 { get; set; }

        /// <summary>テンプレートID22</summary>
        [DataMember(Name = "template_id22")]
        public int TemplateID22 { get; set; }

        /// <summary>テンプレートID23</summary>
        [DataMember(Name = "template_id23")]
        public int TemplateID23 { get; set; }

        /// <summary>テンプレートID24</summary>
        [DataMember(Name = "template_id24")]
        public int TemplateID24 { get; set; }

        /// <summary>空席ID1</summary>
        [DataMember(Name = "kuuseki_id1")]
        public string KuusekiId1 { get; set; }

        /// <summary>空席ID2</summary>
        [DataMember(Name = "kuuseki_id2")]
        public string KuusekiId2 { get; set; }

        /// <summary>空席ID3</summary>
        [DataMember(Name = "kuuseki_id3")]
        public string KuusekiId3 { get; set; }

        /// <summary>空席ID4</summary>
        [DataMember(Name = "kuuseki_id4")]
        public string KuusekiId4 { get; set; }

        /// <summary>空席ID5</summary>
        [DataMember(Name = "kuuseki_id5")]
        public string KuusekiId5 { get; set; }

        /// <summary>空席ID6</summary>
        [DataMember(Name = "kuuseki_id6")]
        public string KuusekiId6 { get; set; }

        /// <summary>空席ID7</summary>
        [DataMember(Name = "kuuseki_id7")]
        public string KuusekiId7 { get; set; }

        /// <summary>空席ID8</summary>
        [DataMember(Name = "kuuseki_id8")]
        public string KuusekiId8 { get; set; }

        /// <summary>空席ID9</summary>
        [DataMember(Name = "kuuseki_id9")]
        public string KuusekiId9 { get; set; }

        /// <summary>空席ID10</summary>
        [DataMember(Name = "kuuseki_id10")]
        public string KuusekiId10 { get; set; }

        /// <summary>空席ID11</summary>
        [DataMember(Name = "kuuseki_id11")]
        public string KuusekiId11 { get; set; }

        /// <summary>空席ID12</summary>
        [DataMember(Name = "kuuseki_id12")]
        public string KuusekiId12 { get; set; }

        /// <summary>空席ID13</summary>
        [DataMember(Name = "kuuseki_id13")]
        public string KuusekiId13 { get; set; }

        /// <summary>空席ID14</summary>
        [DataMember(Name = "kuuseki_id14")]
        public string KuusekiId14 { get; set; }

        /// <summary>空席ID15</summary>
        [DataMember(Name = "kuuseki_id15")]
        public string KuusekiId15 { get; set; }

        /// <summary>空席ID16</summary>
        [DataMember(Name = "kuuseki_id16")]
        public string KuusekiId16 { get; set; }

        /// <summary>空席ID17</summary>
        [DataMember(Name = "kuuseki_id17")]
        public string KuusekiId17 { get; set; }

        /// <summary>空席ID18</summary>
        [DataMember(Name = "kuuseki_id18")]
        public string KuusekiId18 { get; set; }

        /// <summary>空席ID19</summary>
        [DataMember(Name = "kuuseki_id19")]
        public string KuusekiId19 { get; set; }

        /// <summary>空席ID20</summary>
        [DataMember(Name = "kuuseki_id20")]
        public string KuusekiId20 { get; set; }

        /// <summary>空席ID21</summary>
        [DataMember(Name = "kuuseki_id21")]
        public string KuusekiId21 { get; set; }

        /// <summary>空席ID22</summary>
        [DataMember(Name = "kuuseki_id22")]
        public string KuusekiId22 { get; set; }

        /// <summary>空席ID23</summary>
        [DataMember(Name = "kuuseki_id23")]
        public string KuusekiId23 { get; set; }

        /// <summary>空席ID24</summary>
        [DataMember(Name = "kuuseki_id24")]
        public string KuusekiId24 { get; set; }

        /// <summary>登録日</summary>
        [DataMember(Name = "regist_date")]
        public DateTime RegistDate { get; set; }

        /// <summary>更新日</summary>
        [DataMember(Name = "update_date")]
        public DateTime UpdateDate { get; set; }
    }
}
