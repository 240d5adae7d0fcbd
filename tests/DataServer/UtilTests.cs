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
		Assert.Empty(DictionaryUtil.GetListInt(dic, "missing"));
		// A key that is missing, or whose value is not a list, gives an empty list.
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

		// src is the base path, so the entry keeps sub/a.txt and extracts to out/sub/a.txt.
		ZipUtil.Compress(src, new[] { Path.Combine(src, "sub", "a.txt") }, zip);
		Assert.Equal(ZipUtil.eResponse.OK, ZipUtil.Extract(zip, Path.Combine(root, "out")));
		Assert.Equal("hello", File.ReadAllText(Path.Combine(root, "out", "sub", "a.txt")));

		File.WriteAllText(zip, "not a zip");
		// A file that is not an archive gives NG_READ.
		Assert.Equal(ZipUtil.eResponse.NG_READ, ZipUtil.Extract(zip, Path.Combine(root, "out2")));
		Directory.Delete(root, true);
	}
}
