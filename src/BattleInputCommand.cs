/*
 * Turns one stick direction per frame into key flags and stores them as runs of identical input in
 * a 16-slot ring buffer, then matches the newest runs against fixed four-step patterns. Each
 * Update either lengthens the current run or starts a new one in the next slot. CheckCommand walks
 * backward from the newest run for at most about ten frames and reports a pattern once all its
 * steps are found in order. Init must run before Update, and ResetInputMax shrinks the look-back
 * window again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleInputCommand
{
	public void Init()
	{
		// Sixteen preallocated entries form the ring; Update overwrites the oldest slot instead of
		// growing the list. Fresh entries hold NON, so a neutral stick on the first frame extends
		// slot 0.
		this.m_List = new List<BattleInputCommand.InputLog>(new BattleInputCommand.InputLog[16]);
		for (int i = 0; i < this.m_List.Count; i++)
		{
			this.m_List[i] = new BattleInputCommand.InputLog();
		}
		// One match cursor per pattern, sized to the static pattern list.
		this.m_CheckCommandTmpIndex = new int[BattleInputCommand.COMMAND_LIST.Count];
		this.m_ListIndex = 0;
	}

	public void Update(Vector2 angle, float deltTime)
	{
		BattleInputCommand.KEY_FLAG key_FLAG = BattleInputCommand.KEY_FLAG.NON;
		// Each axis is tested on its own: (0.5, 0.2) gives RIGHT only, (0.5, 0.5) gives UP|RIGHT,
		// and a component strictly between the two thresholds adds nothing. Opposite flags can
		// never both be set.
		key_FLAG |= ((angle.x >= 0.38268343f) ? BattleInputCommand.KEY_FLAG.RIGHT : BattleInputCommand.KEY_FLAG.NON);
		key_FLAG |= ((angle.x <= -0.38268343f) ? BattleInputCommand.KEY_FLAG.LEFT : BattleInputCommand.KEY_FLAG.NON);
		key_FLAG |= ((angle.y >= 0.38268343f) ? BattleInputCommand.KEY_FLAG.UP : BattleInputCommand.KEY_FLAG.NON);
		key_FLAG |= ((angle.y <= -0.38268343f) ? BattleInputCommand.KEY_FLAG.DOWN : BattleInputCommand.KEY_FLAG.NON);
		// An unchanged key state extends the current run; any change advances the cursor, wrapping
		// 15 to 0, and starts a new run of one frame.
		if (this.m_List[this.m_ListIndex].m_Key == key_FLAG)
		{
			this.m_List[this.m_ListIndex].m_Time += deltTime;
			this.m_List[this.m_ListIndex].m_Frame++;
		}
		else
		{
			this.m_ListIndex++;
			if (this.m_ListIndex >= this.m_List.Count)
			{
				this.m_ListIndex = 0;
			}
			this.m_List[this.m_ListIndex].m_Key = key_FLAG;
			this.m_List[this.m_ListIndex].m_Time = deltTime;
			this.m_List[this.m_ListIndex].m_Frame = 1;
		}
		// Counts Update calls since the last ResetInputMax with no cap; CheckCommand clamps it.
		this.m_InputMax++;
	}

	public BattleInputCommand.COMMAND_ID CheckCommand()
	{
		if (this.m_List == null)
		{
			return BattleInputCommand.COMMAND_ID.NON;
		}
		BattleInputCommand.COMMAND_ID result = BattleInputCommand.COMMAND_ID.NON;
		for (int i = 0; i < this.m_CheckCommandTmpIndex.Length; i++)
		{
			// Cursors start at each pattern's last step because the scan runs from newest input to
			// oldest.
			this.m_CheckCommandTmpIndex[i] = BattleInputCommand.COMMAND_LIST[i].Length - 1;
		}
		// Look-back budget in frames, so fresh input after ResetInputMax cannot match against
		// older runs beyond this many frames.
		int restFrames = Mathf.Min(this.m_InputMax, 10);
		for (int j = 0; j < this.m_List.Count; j++)
		{
			// Steps backward from the newest slot, wrapping below zero to the end of the ring.
			int listIndex = this.m_ListIndex - j;
			if (listIndex < 0)
			{
				listIndex += this.m_List.Count;
			}
			for (int k = 0; k < this.m_CheckCommandTmpIndex.Length; k++)
			{
				if (this.m_CheckCommandTmpIndex[k] >= 0)
				{
					BattleInputCommand.KEY_FLAG key = BattleInputCommand.COMMAND_LIST[k][this.m_CheckCommandTmpIndex[k]];
					// Only a matching run moves a cursor; runs with other keys are skipped rather
					// than resetting the match, so stray input between steps is tolerated.
					if (this.m_List[listIndex].m_Key == key)
					{
						this.m_CheckCommandTmpIndex[k]--;
						if (this.m_CheckCommandTmpIndex[k] < 0)
						{
							// Later completions overwrite earlier ones, so the result is the last
							// pattern completed in the backward scan, or the higher index when two
							// finish on the same run.
							result = (BattleInputCommand.COMMAND_ID)k;
						}
					}
				}
			}
			// The budget is charged after the run is checked, so the run that drives it negative
			// still counts. Example: budget 10, runs of 4 then 7 frames gives 6, then -1, and the
			// scan stops after the second run.
			restFrames -= this.m_List[listIndex].m_Frame;
			if (restFrames < 0)
			{
				break;
			}
		}
		return result;
	}

	public void ResetInputMax()
	{
		this.m_InputMax = 0;
	}

	static BattleInputCommand()
	{
		List<BattleInputCommand.KEY_FLAG[]> list = new List<BattleInputCommand.KEY_FLAG[]>();
		// Each pattern is neutral, direction, neutral, direction, compared by exact flag value, so
		// a diagonal needs both flags. List order must match COMMAND_ID, because CheckCommand
		// casts the list index to that enum.
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.UP | BattleInputCommand.KEY_FLAG.LEFT,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.UP | BattleInputCommand.KEY_FLAG.LEFT
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.UP | BattleInputCommand.KEY_FLAG.RIGHT,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.UP | BattleInputCommand.KEY_FLAG.RIGHT
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.DOWN | BattleInputCommand.KEY_FLAG.LEFT,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.DOWN | BattleInputCommand.KEY_FLAG.LEFT
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.DOWN | BattleInputCommand.KEY_FLAG.RIGHT,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.DOWN | BattleInputCommand.KEY_FLAG.RIGHT
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.UP,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.UP
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.DOWN,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.DOWN
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.LEFT,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.LEFT
		});
		list.Add(new BattleInputCommand.KEY_FLAG[]
		{
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.RIGHT,
			BattleInputCommand.KEY_FLAG.NON,
			BattleInputCommand.KEY_FLAG.RIGHT
		});
		BattleInputCommand.COMMAND_LIST = list;
	}

	private const float THRESHOLD = 0.38268343f;

	private static readonly List<BattleInputCommand.KEY_FLAG[]> COMMAND_LIST;

	private List<BattleInputCommand.InputLog> m_List;

	private int m_ListIndex;

	private int[] m_CheckCommandTmpIndex;

	private int m_InputMax;

	/// <summary>
	/// Values 0 to 7 are indexes into COMMAND_LIST in the order added in the static constructor;
	/// NON means no pattern completed.
	/// </summary>
	public enum COMMAND_ID
	{
		NON = -1,
		COMMAND_77,
		COMMAND_99,
		COMMAND_11,
		COMMAND_33,
		COMMAND_88,
		COMMAND_22,
		COMMAND_44,
		COMMAND_66
	}

	[Flags]
	private enum KEY_FLAG
	{
		NON = 0,
		UP = 1,
		DOWN = 2,
		LEFT = 4,
		RIGHT = 8
	}

	/// <summary>
	/// One run of unchanged key state: m_Time sums the deltas passed to Update and m_Frame counts
	/// its calls.
	/// </summary>
	private class InputLog
	{
		public BattleInputCommand.KEY_FLAG m_Key;

		public float m_Time;

		public int m_Frame;
	}
}
