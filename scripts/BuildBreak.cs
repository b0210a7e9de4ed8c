/*
 * Lets the player place and mine blocks with the left mouse button within reach. A press on an
 * empty cell places the inventory's selected block. A press on a solid block fixes that cell as
 * the target; holding then counts down its hit points at the current pickaxe's speed until the
 * drop goes to the inventory and the block breaks.
 */
using UnityEngine;

public class BuildBreak : MonoBehaviour {

	public ParticleSystem breakParticles;

	//Mouse world position.
	int mouseBlockX;
	int mouseBlockY;
	Block mouseBlockType = Block.AIR;

	float breakProgress;
	int blockHP;//The amount of ticks left on the current block.

	Inventory inv;

	/// <summary>
	/// Set after a place or a break so that holding the button does not at once start mining the
	/// new cell; cleared on release or while the inventory is open.
	/// </summary>
	bool justChangedBlock;

	void Start () {
		inv = (Inventory) GetComponent("Inventory");
		appnextAndroid.showPopupInActivity("YOUR_APPNEXT_PLACEMENT_ID");
	}

	// Update is called once per frame
	void Update () {
		//Update mouse world position.
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		int mouseX = Mathf.RoundToInt(mousePos.x);
		int mouseY = Mathf.RoundToInt(mousePos.y);

		float distX = Mathf.Abs(mouseX - transform.position.x);
		// Reach is measured from two units above the transform: under 4 sideways and under 5
		// vertically.
		float distY = Mathf.Abs(mouseY - (transform.position.y + 2));

		//Update block in world.
		UpdateBlockChanging(distX < 4 && distY < 5);
	}

	void UpdateBlockChanging(bool canReach) {
		bool shouldBreakParticles = false;

		if (!inv.isOpen && Input.GetMouseButtonDown(0) && canReach) {
			breakProgress = 0;
			
			Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			// The target is read only on press, so dragging while holding keeps mining the same
			// cell.
			mouseBlockX = Mathf.RoundToInt(mousePos.x);
			mouseBlockY = Mathf.RoundToInt(mousePos.y);

			mouseBlockType = Terrain.GetBlock(mouseBlockX, mouseBlockY);

			if (mouseBlockType == Block.AIR) {
				//Place Block
				Block selected = inv.GetSelectedBlock();
				if (selected != Block.AIR && inv.GetItemAmount(selected) > 0) {
					Terrain.SetBlock(mouseBlockX, mouseBlockY, selected);
					inv.RemoveItems(selected, 1);
					justChangedBlock = true;
				}
			} else {
				// The press itself takes one hit, so a block with hp 3 needs two more ticks while
				// held.
				blockHP = mouseBlockType.hp-1;
				shouldBreakParticles = true;
			}
			
		}
		
		if (Input.GetMouseButtonUp(0) || inv.isOpen) {
			justChangedBlock = false;
		}
		
		if (!inv.isOpen && !justChangedBlock && Input.GetMouseButton(0) && mouseBlockType != Block.AIR && canReach) {
			Pickaxe pick = Pickaxe.current;
			float speed = pick.speed;

			// With speed 0.2, an hp 3 block loses its last two hit points at about 0.2 and 0.4
			// seconds of holding.
			if (breakProgress >= speed) {
				shouldBreakParticles = true;
				blockHP--;
				breakProgress = 0;
			}
			
			if (blockHP == 0) {
				//Pick up item
				inv.AddItems(Terrain.GetBlock(mouseBlockX, mouseBlockY).drop, 1);

				//Break the block
				Terrain.BreakBlock(mouseBlockX, mouseBlockY);
				breakProgress = 0;//Reset break progress
				justChangedBlock = true;
			} 
			
			breakProgress += Time.deltaTime;

		}
		
		if (shouldBreakParticles) {
			breakParticles.startColor = Color.Lerp(mouseBlockType.color, Color.black, 0.3f);
			breakParticles.transform.position = new Vector3(mouseBlockX, mouseBlockY, -5.0f);
			breakParticles.Emit(10);
		}
	}

}
