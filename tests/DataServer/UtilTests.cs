/*
 * Tests three helpers without a server or frames. DictionaryUtil's list readers are run on a
 * MiniJSON result. ZipUtil is checked for a compress and extract round trip and for the code it
 * returns for a file that is not a zip. LocalFileManager's async text calls are checked with two
 * running at once, waited on by spinning because their callbacks need no engine frames.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class UtilTests
{
	[Fact]
	public void DictionaryUtilReadsListsOfADecodedServerAnswer()
	{
		var dic = MiniJSON.Json.Deserialize("{\"ids\":[1,2,3],\"flags\":[true,false],\"name\":\"x\"}") as Dictionary<string, object>;

		Assert.Equal(new List<int> { 1, 2, 3 }, DictionaryUtil.GetListInt(dic, "ids"));
		Assert.Equal(new List<bool> { true, false }, DictionaryUtil.GetListBool(dic, "flags"));
		// A missing key and a key whose value is a string both give an empty list, not null.
		Assert.Empty(DictionaryUtil.GetListInt(dic, "missing"));
		Assert.Empty(DictionaryUtil.GetListInt(dic, "name"));
	}

	[Fact]
	public void ZipUtilExtractsWhatItCompressedAndRejectsABrokenArchive()
	{
		string root = Path.Combine(Path.GetTempPath(), "ziputil-" + Path.GetRandomFileName());
		string src = Path.Combine(root, "src");
		Directory.CreateDirectory(Path.Combine(src, "sub"));
		File.WriteAllText(Path.Combine(src, "sub", "a.txt"), "hello");
		string zip = Path.Combine(root, "a.zip");

		// Entries are stored relative to src, so extracting recreates sub/a.txt under the output
		// folder.
		ZipUtil.Compress(src, new[] { Path.Combine(src, "sub", "a.txt") }, zip);
		Assert.Equal(ZipUtil.eResponse.OK, ZipUtil.Extract(zip, Path.Combine(root, "out")));
		Assert.Equal("hello", File.ReadAllText(Path.Combine(root, "out", "sub", "a.txt")));

		File.WriteAllText(zip, "not a zip");
		// Plain text in place of the archive gives NG_READ instead of throwing.
		Assert.Equal(ZipUtil.eResponse.NG_READ, ZipUtil.Extract(zip, Path.Combine(root, "out2")));
		Directory.Delete(root, true);
	}

	[Fact]
	public void TwoAsyncWritesOrReadsAtOnceEachReachTheirOwnCallback()
	{
		string root = Path.Combine(Path.GetTempPath(), "localfile-" + Path.GetRandomFileName());
		// Points the local file paths at a fresh temp folder.
		UnityEngine.EngineHost.Root = root;
		int first = 0, second = 0;

		// 8 << 20 is 8,388,608 characters, so the first write is long enough to overlap the
		// second. Interlocked counts the callbacks, which may run on other threads, and exactly
		// one each is expected.
		LocalFileManager.WriteTextAsync("a.txt", new string('a', 8 << 20), () => System.Threading.Interlocked.Increment(ref first));
		LocalFileManager.WriteTextAsync("b.txt", "b", () => System.Threading.Interlocked.Increment(ref second));
		Assert.True(System.Threading.SpinWait.SpinUntil(() => first + second >= 2, 10000));

		Assert.Equal(1, first);
		Assert.Equal(1, second);

		string a = null, b = null;
		LocalFileManager.ReadTextAsync("a.txt", text => a = text);
		LocalFileManager.ReadTextAsync("b.txt", text => b = text);
		Assert.True(System.Threading.SpinWait.SpinUntil(() => a != null && b != null, 10000));
		// The full 8,388,608 characters come back, so the long read finished before its callback.
		Assert.Equal(8 << 20, a.Length);
		Assert.Equal("b", b);
		UnityEngine.EngineHost.Root = null;
		Directory.Delete(root, true);
	}
}
