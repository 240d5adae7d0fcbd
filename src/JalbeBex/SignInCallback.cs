namespace JalbeBex
{
	// Token: 0x0200020C RID: 524
	// (Invoke) Token: 0x06000CE8 RID: 3304
	public delegate void SignInCallback(string jsonResult);
}
