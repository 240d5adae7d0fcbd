using System.Linq;
using Xunit;

/// <summary>
/// The present box job through its screen (SQ_PresentBoxCtrl) on the server stand-in: the list, receiving one gift,
/// receiving all of them, the history of what was received, and the back key's return to My Page.
/// </summary>
public class PresentBoxScreenTests
{
	const string Seed = @"{ ""new_user"": { ""present"": [
		{ ""present_id"": 1, ""reward_type"": ""gold_coin"", ""gold_coin"": 100, ""reason"": ""gift one"", ""expire_time"": 0 },
		{ ""present_id"": 2, ""reward_type"": ""silver_coin"", ""silver_coin"": 5, ""reason"": ""gift two"", ""expire_time"": 0 },
		{ ""present_id"": 3, ""reward_type"": ""gold_coin"", ""gold_coin"": 7, ""reason"": ""gift three"", ""expire_time"": 0 } ] } }";

	static PresentBoxUICtrl Ui(SQ_PresentBoxCtrl box)
	{
		return QuestWorld.Get<PresentBoxUICtrl>(box, "m_PresentBoxUICtrl");
	}

	static void WaitInput(SQ_PresentBoxCtrl box)
	{
		Assert.True(QuestWorld.Until(() => box.mode == SQ_PresentBoxCtrl.MODE.INPUT_WAIT));
	}

	/// <summary>Closes the result dialog with its OK button and waits for the list to come back.</summary>
	static void CloseResult(SQ_PresentBoxCtrl box)
	{
		Assert.True(QuestWorld.Until(() => box.mode == SQ_PresentBoxCtrl.MODE.RESULT_DIALOG_LOOP));
		Assert.True(box.isOpenDialog);
		PresentResultDialogCtrl dialog = QuestWorld.Get<PresentResultDialogCtrl>(box, "m_PresentResultDialogCtrl");
		QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(dialog, "m_ButtonOk"));
		WaitInput(box);
	}

	[Fact]
	public void GiftsAreListedReceivedOneAndAllAndShownInTheHistory()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			world.OnScreen = ctrl =>
			{
				if (ctrl is SQ_PresentBoxCtrl box)
				{
					PresentBoxUICtrl ui = Ui(box);
					ui.presentContentPrefab = QuestWorld.Template<PresentContentCtrl>("PresentContent");
					QuestWorld.Set(ui, "m_ViewChangeButtons", QuestWorld.Buttons(ui, 5));
				}
			};
			SQ_PresentBoxCtrl present = world.Load<SQ_PresentBoxCtrl>(SQManager.SQ.PRESENT_BOX);
			WaitInput(present);
			Assert.Equal(new long[] { 1, 2, 3 }, Ui(present).presentList.presents.Select(p => p.present_id).OrderBy(i => i).ToArray());

			// One gift, from its row's receive button.
			Ui(present).OnReceiveButtonCallback(2);
			CloseResult(present);
			Assert.Equal(new long[] { 1, 3 }, Ui(present).presentList.presents.Select(p => p.present_id).OrderBy(i => i).ToArray());

			// Receive all takes the rest.
			QuestWorld.Tap(Ui(present).receiveAllButton);
			CloseResult(present);
			Assert.Empty(Ui(present).presentList.presents);

			// The history lists the three gifts received, each with its receive time.
			QuestWorld.Tap(Ui(present).historyButton);
			WaitInput(present);
			Assert.Equal(PresentBoxUICtrl.VIEWTYPE_GETHISTORY, Ui(present).viewType);
			Assert.Equal(3, Ui(present).presentHistoryList.presents.Count);
			Assert.All(Ui(present).presentHistoryList.presents, p => Assert.True(p.open_time > 0));

			// The back key (the result dialogs closed) goes back to My Page.
			typeof(AndroidBackKeyCtrl).GetMethod("OnBackKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(SA.m_AndroidBackKeyCtrl, null);
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.MY_PAGE));
		}
	}
}
