namespace JalbeBex
{
	// Token: 0x0200020D RID: 525
	// (Invoke) Token: 0x06000CEC RID: 3308
	public delegate void PayWithProductIDCallback(string jsonResult);
}
