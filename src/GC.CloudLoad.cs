/*
 * Decides whether the cloud save in SaveManager.cloudData may replace the progress on this device.
 * The checks run in a fixed order: account, app version, rebirth level, rebirth experience, then
 * play state and day. Each failed check shows a localized message with its own error code and
 * returns false. A cloud save only passes if it is at least as far along as the device.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CC;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Random = UnityEngine.Random;
using Color = UnityEngine.Color;

public partial class GC : MonoBehaviour {

#region CHECK_TERMS
    public static bool CheckCloudLoadTerms() {
        bool bVersion = CheckAppVersion();
        // A missing key becomes -1 below, so a cloud save without rebirth data counts as older
        // than any device level of 0 or more and fails with code 101.
        bool bRebirthLv = SaveManager.cloudData.dictIntValues.ContainsKey(ValueKey.eUserRebirthLv);
        bool bRebirthExp = SaveManager.cloudData.dictLongValues.ContainsKey(ValueKey.eUserRebirthExp);
        int nLv = bRebirthLv ?
            SaveManager.cloudData.dictIntValues[CC.ValueKey.eUserRebirthLv] : -1;
        long nExp = bRebirthExp ?
            SaveManager.cloudData.dictLongValues[CC.ValueKey.eUserRebirthExp] : -1;


        // The account comparison only runs when GPGSMgr accepts the stored ID. Otherwise the save
        // is not tied to the signed-in user.
        if(GPGSMgr.single.CheckUserID(SaveManager.cloudData.strAccountID))
        {
            if (!string.Equals(SaveManager.cloudData.strAccountID, GPGSMgr.strUserID)) {
                UIMgr.SetMsg(BData.GetStrings("ui_error_wrong_account"), true, false, string.Empty);
                return false;
            }
        }

        if(!bVersion) {
            UIMgr.SetMsg(BData.GetStrings("ui_error_not_current_version") + "\n(ErrorCode : 100)", true, false, string.Empty);
            return false;
        }

        // If the cloud level is higher, none of the later checks match and the method returns
        // true.
        if(nLv < nUserRebirthLv) {
            UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 101)", true, false, string.Empty);
            return false;
        }

        // For example, a cloud level of 3 with 500 exp against a device level of 3 with 800 exp
        // fails here.
        if(nLv == nUserRebirthLv && nExp < nUserRebirthExp) {
            UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 102)", true, false, string.Empty);
            return false;
        }
        
        // Only when level and experience tie does the day decide, and only if both saves are in a
        // run.
        if(nLv == nUserRebirthLv && nExp == nUserRebirthExp &&
            CheckPlaying(SaveManager.cloudData) && CheckPlaying(current) && (int)SaveManager.cloudData.nDay < nDay) {
            UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 103)", true, false, string.Empty);
            return false;
        }

        // If the cloud save is not in a run but the device is, the device is treated as newer.
        if (nLv == nUserRebirthLv && nExp == nUserRebirthExp && 
            !CheckPlaying(SaveManager.cloudData) && CheckPlaying(current)) {
            UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 104)", true, false, string.Empty);
            return false;
        }

        return true;
    }

#endregion
}
