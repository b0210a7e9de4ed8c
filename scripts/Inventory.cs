/*
 * Holds the player's blocks as one stack per block type, draws them into the hotbar and inventory
 * slots, crafts wood and pickaxes, and writes itself to a byte buffer. The newest stack sits at
 * the end of the list, shows in slot 1 and is the selected block. Adding and removing both redraw
 * the slots. Pickaxe crafting is a timer counted down each frame in Update; when it runs out the
 * cost is taken and Pickaxe.current advances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Inventory : MonoBehaviour {

	public Sprite EmptySprite;
	public Sprite DotDotDotSprite;
	public Sprite XSprite;

	public GameObject Hotbar;
	public GameObject InventoryGameObject;

	public GameObject SkipCraftingButton;

	/// <summary>
	/// Slots 1 to 5 are hotbar children and 6 to 11 inventory panel children; stacks beyond eleven
	/// are kept but not drawn.
	/// </summary>
	int TotalItemSlots = 11;

	ArrayList items = new ArrayList();

	public bool isOpen;

	public float craftTime;
	public bool crafting;

	void Start () {
		UpdateInventory();
	}

	void Update () {
		UpdateCraftTimer();
	}

	public void AddItems(Block item, int amount) {
		// AIR is never stored, so breaking a block whose drop is AIR adds nothing.
		if (item == Block.AIR) return;

		int index = GetItemIndex(item);

		if (index == -1) {
			// A new block type goes to the end of the list, which makes it the selected block.
			items.Add(new InventoryItem(item, amount));
		} else {
			InventoryItem i = (InventoryItem) items[index];
			i.AddAmount(amount);
		}

		UpdateInventory();
	}

	public void RemoveItems(Block item, int amount) {
		int index = GetItemIndex(item);

		if (index >= 0) {
			InventoryItem i = (InventoryItem) items[index];

			int amt = i.GetAmount();
			int newAmt = amt - amount;
			
			// Taking the whole amount or more deletes the stack rather than leaving zero or less;
			// an unknown block changes nothing but still redraws.
			if (newAmt > 0) {
				i.AddAmount(-amount);
			} else {
				items.Remove(i);
			}
		}

		UpdateInventory();
	}

	public int GetItemAmount(Block item) {
		foreach (InventoryItem i in items) {
			if (i.GetBlock() == item) {
				return i.GetAmount();
			}
		}

		return 0;
	}

	int GetItemIndex(Block item) {
		for (int i = 0; i < items.Count; i++) {
			InventoryItem inventoryItem = (InventoryItem) items[i];
			if (inventoryItem.GetBlock() == item) {
				return i;
			}
		}
		
		return -1;
	}

	public void UpdateInventory() {

		for (int guiSlot = 1; guiSlot <= TotalItemSlots; guiSlot++) {
			// Slots count from the end of the list: with 3 stacks, slot 1 shows items[2], slot 3
			// shows items[0], and slots 4 and up stay empty.
			int invSlot = items.Count - guiSlot;
			GameObject itemGUI;

			if (guiSlot <= 5) {
				itemGUI = Hotbar.transform.FindChild("InventoryItem" + guiSlot).gameObject;
			} else {
				itemGUI = InventoryGameObject.transform.FindChild("InventoryItem" + guiSlot).gameObject;
			}

			GameObject imageChild = itemGUI.transform.FindChild("Image").gameObject;
			Image image = (Image) imageChild.GetComponent("Image");

			GameObject textChild = imageChild.transform.FindChild("Text").gameObject;
			Text text = (Text) textChild.GetComponent("Text");

			// Each slot is reset to empty first, so slots past the item count are cleared.
			image.sprite = EmptySprite;
			text.color = Color.clear;

			if (invSlot >= 0) {
				InventoryItem invItem = (InventoryItem)items[invSlot];
				Block invBlock = invItem.GetBlock();
				int invAmt = invItem.GetAmount();

				image.sprite = invBlock.sprite;
				text.color = Color.black;
				text.text = invAmt.ToString();
			} 

		}
	}

	public void InventoryButtonClick(int buttonId) {
		// Uses the same mapping as UpdateInventory; removing the clicked stack and adding it back
		// moves it to the end, so it shows in slot 1 and becomes selected.
		int index = items.Count - buttonId;

		if (index >= 0) {
			InventoryItem item = (InventoryItem) items[index];
			items.RemoveAt(index);
			AddItems(item.GetBlock(), item.GetAmount());
		}
	}

	public void UpdatePickaxeCraftText() {
		GameObject craftButton2 = InventoryGameObject.transform.FindChild("CraftingButton2").gameObject;
		GameObject craftText2 = craftButton2.transform.FindChild("Text").gameObject;

		Text text = (Text) craftText2.GetComponent("Text");

		if (!crafting) {
			if (Pickaxe.GetNextPick() != null) {
				text.text = Pickaxe.GetNextPick().pickaxeName + " (x15 "+  Pickaxe.GetNextPick().blockType.blockName + ")";
			} else {
				text.text = "No higher pickaxe.";
			}
		} else {
			// Ceil rounds up, so 0.3 seconds remaining shows as 1.
			text.text = Mathf.Ceil(craftTime) + " seconds left";
		}
	}

	public void InventoryMenuToggle(GameObject imageObject) {
		isOpen = !isOpen;

		Image image = (Image) imageObject.GetComponent("Image");

		if (isOpen) {
			image.sprite = XSprite;
		} else {
			image.sprite = DotDotDotSprite;
		}

		InventoryGameObject.SetActive(isOpen);

		UpdatePickaxeCraftText();
	}

	public Block GetSelectedBlock() {
		if (items.Count > 0) {
			return ((InventoryItem) items[items.Count-1]).GetBlock();
		}

		return Block.AIR;
	}

	public void Craft(string identifier) {
		if (identifier == "wood" && GetItemAmount(Block.LOG) >= 1) {
			RemoveItems(Block.LOG, 1);
			AddItems(Block.WOOD, 4);
		}

		if (identifier == "pickaxe" && !crafting) {
			Pickaxe nextPick = Pickaxe.GetNextPick();

			if (nextPick != null) {
				// The 15 blocks are only checked here and taken when the timer ends. Duration is
				// 60 seconds per id, so the id 2 pick takes 120 seconds.
				if (GetItemAmount(nextPick.blockType) >= 15) {
					crafting = true;
					craftTime = 60f*nextPick.id;
					SkipCraftingButton.SetActive(true);
					UpdatePickaxeCraftText();
				}
			}
		}
	}

	public void SkipCrafting() {
		// Zeroing the time and running one timer step finishes the craft at once.
		craftTime = 0f;
		UpdateCraftTimer();
	}

	public void UpdateCraftTimer() {
		if (crafting) {
			if (craftTime - Time.deltaTime < craftTime) {
				UpdatePickaxeCraftText();
			}
			craftTime-= Time.deltaTime;
			
			// On finishing, 15 of the block are removed, the current pickaxe is swapped, and the
			// HUD image and button text are refreshed.
			if (craftTime <= 0) {
				Pickaxe nextPick = Pickaxe.GetNextPick();
				
				if (nextPick != null) {
					RemoveItems(nextPick.blockType, 15);
					
					Pickaxe.current = nextPick;
					Pickaxe.UpdatePickaxe();
					
					SkipCraftingButton.SetActive(false);
					
					crafting = false;
					UpdatePickaxeCraftText();
				}
				
			}
		}
	}

	public int GetSerializedSize() {
		// 4 bytes for the stack count plus 5 per stack (an id byte and a 4-byte amount); 3 stacks
		// need 19 bytes.
		return 4 + (items.Count*5);
	}

	public void Serialize(byte[] mainData, ref int offset) {
		//Store amount of unique items
		Functions.AddToBytesArray(mainData, System.BitConverter.GetBytes(items.Count), ref offset);

		foreach (InventoryItem inventoryItem in items) {
			//Store id of block
			mainData[offset] = inventoryItem.GetBlock().id;
			offset += 1;

			//Store amount
			Functions.AddToBytesArray(mainData, System.BitConverter.GetBytes(inventoryItem.GetAmount()), ref offset);
		}
	}

	public void Deserialize(byte[] mainData, ref int offset) {
		// Rebuilds through AddItems, so stacks keep their saved order and any id that maps to
		// Block.AIR is skipped.
		items = new ArrayList();

		int amount = System.BitConverter.ToInt32(mainData, offset);
		offset += 4;

		for (int i = 0; i < amount; i++) {
			byte id = mainData[offset];
			offset += 1;
			
			int itemAmount = System.BitConverter.ToInt32(mainData, offset);
			offset += 4;

			Block block = Block.FromID(id);
			AddItems(block, itemAmount);
		}
	}

}
