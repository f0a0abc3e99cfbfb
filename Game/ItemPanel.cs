/*
 * Bag panel: each Show starts a coroutine that waits frame by frame until the item storage reports
 * it is initialized. During the use-exp-book guide step it then points the guide at the first slot
 * holding an item ID from 30008 to 30012, or ends that step when none is found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ItemPanel : PanelCommon
{
    public static ItemPanel Instance;

    public ItemStorage itemStorage;
    void Awake()
    {
        Instance = this;
        Hide();
    }

    public override void Show()
    {
        base.Show();
		
		StartCoroutine(DelayBagInitItem());
		
    }
	
	IEnumerator DelayBagInitItem()
	{
        // Retries at the end of each frame until InitItem returns true.
        while (!itemStorage.InitItem())
        {
            yield return new WaitForEndOfFrame();
        }
	
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_UseExpBook && GuidePanel.Instance != null)
		{
	        GuidePanel.Instance.ResetGuideGO(false);
            if (itemStorage)
            {
                List<ItemSlot> slots = itemStorage.GetSlotList();
                for (int i = 0; i < slots.Count; ++i)
                {
                    // Picks the first slot whose item ID is 30008 to 30012 inclusive; ItemGOs is
                    // read with the same index, so it must line up with the slot list.
                    if (slots[i] != null && slots[i].baseItem != null && (slots[i].baseItem.ID >= 30008 && slots[i].baseItem.ID <= 30012))
                    {
                        GuidePanel.Instance.SetGuideGO(itemStorage.ItemGOs[i], new Vector3(0, 20), DataTableManager.Instance.GetTxtDataByID(1534), new Vector3(280, 0f), 120, Vector3.zero);
                        yield break;
                    }
                }
				
			    Debug.LogError("没有找到经验书！");
                GuidePanel.Instance.ResetGuideGO(false);
                GuidePanel.Instance.Hide();

                // With no matching item the step is advanced to Step_UseExpBookEnd and reported to
                // the server, so the guide does not keep waiting on that item.
                Player.Instance.NewPlayerGuide = GuideStep.Step_UseExpBookEnd;
                Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
                guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
   
            }

								
  
		}
	}
}
