/*
 * Provides pointer handlers for a selectable slot drawn by its star image. Hovering sets or clears
 * the InvertroyManager target, and pressing a non-empty slot selects it. Dragging shows the item
 * tip, and releasing finishes the move and clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSelectSlot : MonoBehaviour
{
    public Image star;
    public ItemTip itemTip;
    bool isPickUp;


    public void Enter()
    {
		InvertroyManager.SetTargetSlot(star);
    }

    public void Exit()
    {
        InvertroyManager.ClearTargetSlot();
    }

	public void Down()
	{
        if (star.sprite.name != MySettings.emptyGridName)
        {
		    InvertroyManager.SetSelectSlot(star);
            MenuManager.OnTapEquip(true);
        }
	}

	public void Drag()
	{
        // A slot whose sprite is named emptyGridName counts as empty and cannot be picked up.
        if (star.sprite.name != MySettings.emptyGridName)
        {
            itemTip.Play(star.sprite);
            // isPickUp makes the pick-up sound and the info close happen once per drag; Up resets
            // it.
            if (!isPickUp)
            {
                AudioManager.OnAudioPlay("PickUp", 0.7f, 0.8f);
                isPickUp = true;
                InvertroyManager.OnCloseItemInfo();
            }
        }
	}

    public void Up()
    {
        InvertroyManager.moveItemOver();
        itemTip.Stop();

        if (isPickUp)
        {
            AudioManager.OnAudioPlay("PickDown", 0.7f, 1.2f);
            isPickUp = false;
        }

        InvertroyManager.ClearSelectSlot();
        MenuManager.OnTapEquip(false);
    }
}
