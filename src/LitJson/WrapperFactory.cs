namespace LitJson
{
	// Token: 0x020001EF RID: 495
	// (Invoke) Token: 0x06000C53 RID: 3155
	public delegate IJsonWrapper WrapperFactory();
}
