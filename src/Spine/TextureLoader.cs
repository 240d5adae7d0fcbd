namespace Spine
{
	// Token: 0x020004B5 RID: 1205
	public interface TextureLoader
	{
		// Token: 0x060022EF RID: 8943
		void Load(AtlasPage page, string path);

		// Token: 0x060022F0 RID: 8944
		void Unload(object texture);
	}
}
