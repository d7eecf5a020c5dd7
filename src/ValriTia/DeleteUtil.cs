using System;
using System.Collections.Generic;

namespace ValriTia
{
    public static class DeleteUtil
    {
        /// <summary>
        ///お客様情報を削除
        /// </summary>
        /// <param name="prmBelmeniaId"></param>
        /// <returns>削除に成功すればtrue、失敗すればfalse</returns>
        public static bool DeleteCustomer(string prmBelmeniaId, bool prmInstinct = false)
        {
            // Starts true so that a customer with no group rows still goes on to the shop step.
            bool isSuccess = true;
            Log.Output(Log.LogKindInfo, "[" + prmBelmeniaId + "]削除処理開始", "");
            // Groups are deleted before shops. The first failure stops the loop and skips shops
            // and the customer row. Deletions already done are not rolled back.
            List<GroupMasterEntity> groupMasterList = PhpAccess.SelectGroupMaster(prmBelmeniaId);
            foreach (GroupMasterEntity groupMaster in groupMasterList)
            {
                isSuccess = PhpAccess.DeleteGroupMaster(groupMaster);
                if (!isSuccess)
                {
                    break;
                }
            }

            if (isSuccess)
            {
                List<ShopMasterEntity> shopMasterList = PhpAccess.SelectShopMaster(prmBelmeniaId);

                foreach (ShopMasterEntity shopMaster in shopMasterList)
                {
                    Int64 shopId = shopMaster.ShopID;
                    // Uses the default prmClearDataOnly, so each shop's data and its master row
                    // are both removed.
                    isSuccess = DeleteShop(shopId);
                    if (!isSuccess)
                    {
                        break;
                    }
                }

                if (isSuccess)
                {
                    // When prmInstinct is true the customer row is removed outright. Otherwise it
                    // is kept and soft-deleted by marking its password.
                    if (prmInstinct)
                    {
                        isSuccess = PhpAccess.DeleteCustomerMaster(prmBelmeniaId);
                    }
                    else
                    {
                        CustomerMasterEntity customerMaster = PhpAccess.SelectCustomerMaster(prmBelmeniaId);
                        // A pending '@' mark is stripped first so the password carries one mark
                        // only. For example, "@abc" and "abc" both become "!abc", which
                        // Check.IsValidId rejects. A password that already starts with '!' gains a
                        // second one.
                        if (customerMaster.BelmeniaPassword.StartsWith("@"))
                        {
                            customerMaster.BelmeniaPassword = customerMaster.BelmeniaPassword.Remove(0, 1);
                        }
                        customerMaster.BelmeniaPassword = "!" + customerMaster.BelmeniaPassword;
                        customerMaster.DeleteDate = DateTime.Now;
                        customerMaster.UpdateDate = DateTime.Now;

                        isSuccess = PhpAccess.UpdateCustomerMaster(customerMaster);
                    }
                }
            }

            if (!isSuccess)
            {
                Log.Output(Log.LogKindInfo, "[" + prmBelmeniaId + "]削除処理失敗", "");
            }

            Log.Output(Log.LogKindInfo, "[" + prmBelmeniaId + "]削除処理終了", "");


            return isSuccess;
        }

        /// <summary>
        /// 店舗データを削除する
        /// </summary>
        /// <param name="prmShopId">ひとさらID</param>
        /// <param name="prmClearDataOnly">trueなら店舗マスタは残してデータのみ削除する</param>
        /// <returns>削除に成功すればtrue、失敗すればfalse</returns>
        public static bool DeleteShop(Int64 prmShopId, bool prmClearDataOnly = false)
        {
            // Each step runs only if every earlier step succeeded, in the fixed order below. A
            // failure skips the rest, including the master delete, so the shop row can remain
            // after part of its data is already gone.
            bool retIsSuccess = true;
            try
            {
                Log.Output(Log.LogKindInfo, "No." + prmShopId + "の削除処理開始", "");

                retIsSuccess = PhpAccess.DeleteTimer(prmShopId);

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteTimeRankTimer(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteTimerTemplate(prmShopId);
                }


                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteTopics(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteTokusyu(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteSaishin(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteKuuseki(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteHotpepperMessage(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteHitosaraOshiraseboard(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteUpdateCount(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeleteTimeRankState(prmShopId);
                }

                if (retIsSuccess)
                {
                    retIsSuccess = PhpAccess.DeletePageView(prmShopId);
                }

                if (retIsSuccess)
                {
                    // Themes are read for this shop and deleted one ThemeID at a time. An empty
                    // list leaves retIsSuccess unchanged. The loop stops at the first failed
                    // delete.
                    List<ShopThemeEntity> shopThemeList = PhpAccess.SelectShopTheme(prmShopId);
                    foreach (ShopThemeEntity shopTheme in shopThemeList)
                    {
                        if (retIsSuccess)
                        {
                            retIsSuccess = PhpAccess.DeleteShopTheme(prmShopId, shopTheme.ThemeID);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if (retIsSuccess)
                {
                    // With prmClearDataOnly the shop master row is kept and only its data is
                    // cleared.
                    if (!prmClearDataOnly)
                    {
                        retIsSuccess = PhpAccess.DeleteShopMaster(prmShopId);
                    }
                }
                else
                {
                    // This log covers only failures before the master step. A failed
                    // DeleteShopMaster is not logged here but still returns false.
                    Log.Output(Log.LogKindError, "No." + prmShopId + "の削除処理失敗", "");
                }


                Log.Output(Log.LogKindInfo, "No." + prmShopId + "の削除処理終了", "");
            }
            catch (Exception e)
            {
                // Any exception becomes a false return, so callers see failure rather than an
                // exception.
                Log.Output(Log.LogKindError, "店舗削除処理でエラー発生", e.ToString());
                retIsSuccess = false;
            }
            return retIsSuccess;
        }
    }
}
