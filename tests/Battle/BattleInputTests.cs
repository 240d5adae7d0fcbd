using UnityEngine;
using Xunit;

/// <summary>
/// The stick's command reading: a quick double tap in one direction is a command (the dash), a slow one or a
/// small tilt is not.
/// </summary>
public class BattleInputTests
{
	static BattleInputCommand.COMMAND_ID Feed(BattleInputCommand command, params (Vector2 stick, int frames)[] steps)
	{
		foreach (var step in steps)
		{
			for (int i = 0; i < step.frames; i++)
			{
				command.Update(step.stick, EngineHost.FrameDeltaTime);
			}
		}
		return command.CheckCommand();
	}

	[Fact]
	public void QuickDoubleTapIsACommandSlowOrSmallIsNot()
	{
		var command = new BattleInputCommand();
		command.Init();
		// Right, let go, right again within the last ten frames: the 6-6 command.
		Assert.Equal(BattleInputCommand.COMMAND_ID.COMMAND_66,
			Feed(command, (Vector2.zero, 2), (Vector2.right, 2), (Vector2.zero, 2), (Vector2.right, 1)));

		command.ResetInputMax();
		// Up-left twice: the 7-7 command.
		Vector2 upLeft = new Vector2(-0.7f, 0.7f);
		Assert.Equal(BattleInputCommand.COMMAND_ID.COMMAND_77,
			Feed(command, (Vector2.zero, 2), (upLeft, 2), (Vector2.zero, 2), (upLeft, 1)));

		command.ResetInputMax();
		// The same taps spread over more than ten frames are no command.
		Assert.Equal(BattleInputCommand.COMMAND_ID.NON,
			Feed(command, (Vector2.zero, 2), (Vector2.left, 6), (Vector2.zero, 6), (Vector2.left, 1)));

		command.ResetInputMax();
		// A tilt under sin(22.5°) on an axis does not count as that direction.
		Vector2 small = new Vector2(0.3f, 0f);
		Assert.Equal(BattleInputCommand.COMMAND_ID.NON,
			Feed(command, (Vector2.zero, 2), (small, 2), (Vector2.zero, 2), (small, 1)));
	}

	[Fact]
	public void AnAiHoldOfTheAttackButtonIsKeptAsTheLastHold()
	{
		using (new BattleWorld())
		{
			var ui = (BattleUI)ScenePlaceholders.Blank(new GameObject("BattleUI"), typeof(BattleUI), 3);
			// The AI holds attack for half a second this frame: at the frame's end that is the last hold.
			ui.AttackButtonPressTime = 0.5f;
			EngineHost.RunFrame();
			Assert.Equal(0.5f, ui.AttackButtonLastHoldTime);
		}
	}
}
