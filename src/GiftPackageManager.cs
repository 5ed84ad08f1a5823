/*
 * Grants gift packages to a player and records which package keys that player has received.
 * ReceiveOneNormalGiftPackage hands each non-empty reward to the matching manager and builds a
 * rich-text message in the caller's StringBuilder. ReceiveOneVipGiftPackage first gives the player
 * a new CDKey, then grants the same rewards and announces the new key through OnCDKeyChanged.
 * Received keys live in the player's receive-gift info, whose update flag is set separately.
 */
using Assets.Scripts.Constants;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 领取到礼包
/// </summary>
public class GiftPackageManager{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static GiftPackageManager _giftPackageManager;

    public delegate void CDKeyChangeDele(string key);

    public event CDKeyChangeDele OnCDKeyChanged;

    public static GiftPackageManager Instance {
        get {
            if(_giftPackageManager == null) {
                _giftPackageManager = new GiftPackageManager();
            }
            return _giftPackageManager;
        }
    }

    /// <summary>
    /// 检测礼包是否已经领取
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool CheckIsGiftHasReceived(PlayerData playerData, string key) {
        // Exact key match against the keys stored by UpdateReceiveGiftData.
        return playerData.GetReceiveGiftInfo().package.Contains(key);
    }

    /// <summary>
    /// 更新修改的数据
    /// </summary>
    public void UpdateReceiveUpdateGiftData(PlayerData playerData) {
        // Only sets the flag; the key list is not touched.
        playerData.GetReceiveGiftInfo().update = true;
    }

    /// <summary>
    /// 构建已领取完成的数据内容
    /// </summary>
    /// <param name="key"></param>
    public void UpdateReceiveGiftData(PlayerData playerData, string key) {
        // Appends without checking for an existing entry; CheckIsGiftHasReceived is the check for
        // an earlier claim.
        playerData.GetReceiveGiftInfo().package.Add(key);
    }

    /// <summary>
    /// 领取一个普通礼包
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="package"></param>
    /// <param name="sb"></param>
    public void ReceiveOneNormalGiftPackage(PlayerData playerData, ConfigGiftPackage package, StringBuilder sb) {
        // The message is appended to sb, which is never cleared here, so any text already in sb
        // stays in front of it.
        sb.Append("您领取了");
        sb.Append(package.name);
        sb.Append("获得了");

        // Each currency is granted and listed only when it is non-zero, so a package with 0 coin
        // adds no coin text.
        if(package.coin != 0) {
            PlayerInfoManager.Instance.ChangePlayerCoin(playerData, package.coin);
            sb.Append("<color=#999900>");
            sb.Append(package.coin);
            sb.Append("金币</color> ");
        }

        if(package.exp != 0) {
            PlayerInfoManager.Instance.ChangePlayerExp(playerData, package.exp);
            sb.Append("<color=#999900>");
            sb.Append(package.exp);
            sb.Append("经验</color> ");
        }

        if(package.diamond != 0) {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, package.diamond);
            sb.Append("<color=#9F79EE>");
            sb.Append(package.diamond);
            sb.Append("钻石</color> ");
        }

        if(package.vip_point != 0) {
            PlayerInfoManager.Instance.ChangePlayerVipPoint(playerData, package.vip_point);
            sb.Append("<color=#FF50FF>");
            sb.Append(package.vip_point);
            sb.Append("VIP点数</color> ");
        }

        if(package.mat_list != null) {
            for(int i = 0; i < package.mat_list.Count; i++) {
                MaterialInfo material = package.mat_list[i];
                ConfigMaterial configMaterial = ConfigDataManager.Instance.GetConfigMaterial(material.id);
                // Each material's name is coloured by its configured quality; the colour string
                // opens a tag that the literal </color> below closes.
                sb.Append(BagMaterialManager.Instance.GetMaterialTextColor(configMaterial.quality));
                sb.Append(configMaterial.name);
                sb.Append("x");
                sb.Append(material.number);
                sb.Append("</color> ");

                BagMaterialManager.Instance.GetOneMaterial(playerData, material);
            }
        }

        if(package.equipments != null) {
            for(int i = 0; i < package.equipments.Count; i++) {
                Equipment equip = package.equipments[i];
                // Each equipment is wrapped in a new container before it enters the bag; its shown
                // name depends on the player's occupatin_id.
                BagEquipmentManager.Instance.GetOneNewEquipment(playerData, new EquipmentContainer(equip));
                sb.Append(EquipmentCreateManager.Instance.GetEquipmentTextColor(equip.quality));
                sb.Append(EquipmentCreateManager.Instance.GetEquipmentName(equip, playerData.GetPlayerInfo().occupatin_id));
                sb.Append("</color> ");
            }
        }

        // A package holds at most one pet, which is shown with its star count before its name.
        if(package.pet != null) {

            PetManager.Instance.GetOnePet(playerData, new PetDataContainer(package.pet));

            sb.Append("<color=#FF50FF>");
            sb.Append(package.pet.star);
            sb.Append("星");
            sb.Append(package.pet.name);
            sb.Append("</color> ");
        }
    }

    /// <summary>
    /// 领取一个至尊礼包
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="package"></param>
    /// <param name="sb"></param>
    public void ReceiveOneVipGiftPackage(PlayerData playerData, ConfigGiftPackage package, StringBuilder sb) {
       // The new key is set before any reward is granted, and the event fires only after all
       // rewards are added, so subscribers see both the key and the rewards.
       playerData.CDKey = CDKeyManager.Instance.CreateOneCDKeyNumber();

        ReceiveOneNormalGiftPackage(playerData, package, sb);

        if(OnCDKeyChanged != null) {
            OnCDKeyChanged(playerData.CDKey);
        }
    }

    /// <summary>
    /// 构建一个材料数量列表
    /// </summary>
    /// <param name="idArr"></param>
    /// <param name="numberArr"></param>
    /// <returns></returns>
    public List<MaterialInfo> BuildOneMaterialList(string[] idArr, int[] numberArr) {

        List<MaterialInfo> infoList = new List<MaterialInfo>();

        // Pairs ids and numbers by index. numberArr needs at least as many entries as idArr or
        // indexing throws; extra numbers are ignored, and an empty idArr gives an empty list.
        for(int i = 0; i < idArr.Length; i++) {
            MaterialInfo info = new MaterialInfo(idArr[i], numberArr[i]);
            infoList.Add(info);
        }
        return infoList;
    }
}
