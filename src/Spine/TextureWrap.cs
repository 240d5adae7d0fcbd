namespace Spine
{
	// Token: 0x020004B1 RID: 1201
	public enum TextureWrap
	{
		// Token: 0x040047E5 RID: 18405
		MirroredRepeat,
		// Token: 0x040047E6 RID: 18406
		ClampToEdge,
		// Token: 0x040047E7 RID: 18407
		Repeat
	}
}
