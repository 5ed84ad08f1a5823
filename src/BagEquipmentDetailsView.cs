/*
 * Panel comparing a bag item with whatever is worn in the same slot. OwnStart registers Instance
 * and initializes both child panels. Show fills them from player data and makes the panel visible
 * and clickable, and Hide reverses that.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagEquipmentDetailsView : MonoBehaviour
{
    private CanvasGroup _canvasGroup;

    private static BagEquipmentDetailsView _bagEquipmentDetailsView;
    public static BagEquipmentDetailsView Instance
    {
        get
        {
            return _bagEquipmentDetailsView;
        }
    }

    public void OwnStart()
    {
        GetInstance();

        Transform contentTrans = transform.Find("Content");
        BagEquipDetailsEquipedView equipedView = contentTrans.Find("Equiped").GetComponent<BagEquipDetailsEquipedView>();
        BagEquipDetailsInBagView inBagView = contentTrans.Find("InBag").GetComponent<BagEquipDetailsInBagView>();

        equipedView.OwnStart();
        inBagView.OwnStart();
    }

    public void Show(PlayerData playerData,int index)
    {
        PlayerInfo playerInfo = playerData.GetPlayerInfo();

        Equipment inBag = playerData.GetBagEquipment()[index].GetEquipment();
        // The worn container is looked up by the bag item's position. An empty slot yields null,
        // and the equipped panel hides itself for null.
        Equipment equipmented = playerData.GetSuitEquipment()[inBag.position] == null ? null : playerData.GetSuitEquipment()[inBag.position].GetEquipment();
        
        
        // The equipped panel is updated first because the in-bag panel then moves itself last
        // under the same parent.
        BagEquipDetailsEquipedView.Instance.Show(playerInfo.occupatin_id,equipmented);
        BagEquipDetailsInBagView.Instance.Show(playerInfo, index, inBag);
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }
    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }
    private void GetInstance()
    {
        _bagEquipmentDetailsView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }
}
