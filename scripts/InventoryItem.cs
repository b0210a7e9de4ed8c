using UnityEngine;

/// <summary>
/// Pairs a block with a count. Every change to the count goes through SetAmount, which applies no
/// bounds.
/// </summary>
public class InventoryItem
{
	private Block block;
	private int amount;

	public InventoryItem (Block block, int amount)
	{
		this.block = block;
		SetAmount (amount);
	}

	public Block GetBlock ()
	{
		return block;
	}

	public void SetAmount (int amount)
	{
		this.amount = amount;
	}

	public int GetAmount ()
	{
		return amount;
	}

	public void AddAmount (int amount)
	{
		SetAmount (this.amount + amount);
	}

	public void AddOne ()
	{
		AddAmount (1);
	}
}
