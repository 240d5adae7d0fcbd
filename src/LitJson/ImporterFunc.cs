namespace LitJson
{
	// Token: 0x020001ED RID: 493
	// (Invoke) Token: 0x06000C4B RID: 3147
	internal delegate object ImporterFunc(object input);

	// Token: 0x020001FB RID: 507
	// (Invoke) Token: 0x06000C8A RID: 3210
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
