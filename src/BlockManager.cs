/*
 * Keeps the stacked blocks in a list with the oldest first. During play, each add deactivates and
 * drops the oldest block past maxStackedBlockCount and sets IsKinematic on the block that just
 * fell outside the newest maxKinematicBlockCount. GameManager calls offKinematicAll at game over
 * and deactivateAll at reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockManager : Singleton<BlockManager>
{
	[SerializeField]
	private int maxStackedBlockCount;
	
	[SerializeField]
	private int maxKinematicBlockCount;
	
	private List<Block> stackedBlocks = new List<Block>();
	
	protected BlockManager() {}
	
	public void add(Block block)
	{
		stackedBlocks.Add(block);
		
		// Before the game starts, blocks are only recorded; nothing is trimmed and no IsKinematic
		// value changes.
		if (Singleton<GameManager>.Instance.GameStarted)
		{
			if (stackedBlocks.Count > maxStackedBlockCount)
			{
				stackedBlocks[0].Active = false;
				stackedBlocks.RemoveAt(0);
			}
			
			if (stackedBlocks.Count > maxKinematicBlockCount)
			{
				// Example: maxKinematicBlockCount 5 with 8 blocks gives index 2, the block just
				// outside the newest five.
				int index = stackedBlocks.Count - maxKinematicBlockCount - 1;
				stackedBlocks[index].IsKinematic = true;
			}
		}
	}
	
	public void offKinematicAll()
	{
		// Starts at index 3, so the three oldest kept blocks keep their IsKinematic value.
		for (int i = 3; i < stackedBlocks.Count; i++)
		{
			stackedBlocks[i].IsKinematic = false;
		}
	}
	
	public void deactivateAll()
	{
		for (int i = 0; i < stackedBlocks.Count; i++)
		{
			stackedBlocks[i].Active = false;
		}
		
		stackedBlocks.Clear();
	}
}
