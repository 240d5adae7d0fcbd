using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// ThreadManager, TimeUtil, fgCSVReader and ExcelMasterUtil do what their callers ask.
/// </summary>
public class HelperUtilTests
{
	[Fact]
	public void ThreadManagerRunsWorkOffTheMainThreadAndFinishesOnAFrame()
	{
		EngineHost.Reset();
		new GameObject("ThreadManager").AddComponent<ThreadManager>();
		// Managed thread ids are never 0, so 0 means the callback has not run yet.
		int mainThread = Thread.CurrentThread.ManagedThreadId, workThread = 0, finishThread = 0;

		SA.m_ThreadManager.Run(() => workThread = Thread.CurrentThread.ManagedThreadId, () => finishThread = Thread.CurrentThread.ManagedThreadId);

		Assert.True(QuestWorld.Until(() => finishThread != 0));
		Assert.NotEqual(mainThread, workThread);
		Assert.Equal(mainThread, finishThread);
	}

	[Fact]
	public void CsvAndMasterListsSplitAsTheTablesAreWritten()
	{
		var lines = new List<List<string>>();
		// The header row is counted, giving 3 lines; the quoted field keeps its comma and turns
		// doubled quotes into one, so it reads a, "b".
		fgCSVReader.LoadFromString("id,text\nc1,\"a, \"\"b\"\"\"\nc2,x\n", (i, line) => lines.Add(new List<string>(line)));

		Assert.Equal(3, lines.Count);
		Assert.Equal(new List<string> { "c1", "a, \"b\"" }, lines[1]);
		// An entry that is not a number becomes 0: "1,x,3" gives 1, 0, 3.
		Assert.Equal(new List<int> { 1, 0, 3 }, ExcelMasterUtil.GetListInt("1,x,3"));
	}

	[Fact]
	public void TimeUtilCountsFromTheServersClock()
	{
		long hourAhead = TimeUtil.GetNowUnixTimeStamp() + 3600000;
		SVO.SetServerTime(hourAhead);

		Assert.InRange(TimeUtil.GetNowUnixTimeStamp() - hourAhead, -5000, 5000);
		Assert.Equal(0, (int)TimeUtil.GetRemainTimeFromNowTime(hourAhead).TotalSeconds);
		// Cleared so later tests use the device clock again.
		SVO.isReadyTimeGapForSv = false;
	}

	[Fact]
	public void QuestKeysComeBackOneByOneUntilFull()
	{
		SVO.isReadyTimeGapForSv = false;
		long now = TimeUtil.GetNowUnixTimeStamp();
		// 1 of 5 now; one comes back every 10 minutes and the next was due 25 minutes ago.
		var keys = new MandateVO(1, 5, 10, now - 25 * 60000L);
		int told = 0;

		System.TimeSpan next = keys.UpdateNextRecoverTime(() => told++);

		Assert.Equal(4, keys.curr);
		Assert.Equal(1, told);
		Assert.InRange(next.TotalMinutes, 4.9, 5.0);
		// Nothing more is due, so the callback is not called again; it runs once per call that
		// recovers keys, not once per key.
		keys.UpdateNextRecoverTime(() => told++);
		Assert.Equal(1, told);
	}
}
