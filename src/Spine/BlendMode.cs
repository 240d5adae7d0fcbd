namespace Spine
{
	// Token: 0x020004CF RID: 1231
	public enum BlendMode
	{
		// Token: 0x040047F7 RID: 18423
		normal,
		// Token: 0x040047F8 RID: 18424
		additive,
		// Token: 0x040047F9 RID: 18425
		multiply,
		// Token: 0x040047FA RID: 18426
		screen
	}
}
