namespace Spine
{
	// Token: 0x020004BD RID: 1213
	public enum AttachmentType
	{
		// Token: 0x04004799 RID: 18329
		region,
		// Token: 0x0400479A RID: 18330
		boundingbox,
		// Token: 0x0400479B RID: 18331
		mesh,
		// Token: 0x0400479C RID: 18332
		skinnedmesh
	}
}
