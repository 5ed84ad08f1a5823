/*
 * Describes a gift package's contents: coins, diamonds, experience, VIP points, an optional pet,
 * materials and equipment.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigGiftPackage
{
    /// <summary>
    /// exp defaults to 0 and pet to null, so callers may omit both. The two lists are stored as the
    /// same references, and the class has no parameterless constructor.
    /// </summary>
    public ConfigGiftPackage(string name, int coin, int diamond, int vipPoint, List<MaterialInfo> matList, List<Equipment> equipments, int exp =0, PetData pet =null)
    {
        this.name = name;
        this.coin = coin;
        this.diamond = diamond;
        this.vip_point = vipPoint;
        this.mat_list = matList;
        this.equipments = equipments;
        this.exp = exp;
        this.pet = pet;
    }

    public string name { get; set; }                // 礼包名
    public int coin { get; set; }                   // 金币
    public int diamond { get; set; }                // 钻石
    public int exp { get; set; }                      // 经验
    public int vip_point { get; set; }              // VIP点数
    public PetData pet { get; set; }                // 宠物
    public List<MaterialInfo> mat_list{ get; set; } // 材料列表
    public List<Equipment> equipments{ get; set; }  // 装备列表
}
