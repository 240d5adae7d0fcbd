namespace JalbeBex
{
	// Token: 0x02000276 RID: 630
	public enum OverseasServerDefineType
	{
		// Token: 0x040025E0 RID: 9696
		Public1,
		// Token: 0x040025E1 RID: 9697
		Public2,
		// Token: 0x040025E2 RID: 9698
		Public3,
		// Token: 0x040025E3 RID: 9699
		Elvalor,
		// Token: 0x040025E4 RID: 9700
		Sdw,
		// Token: 0x040025E5 RID: 9701
		TW_Release,
		// Token: 0x040025E6 RID: 9702
		Selnevo_asia,
		// Token: 0x040025E7 RID: 9703
		TW,
		// Token: 0x040025E8 RID: 9704
		MAX
	}
}
