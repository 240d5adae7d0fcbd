namespace LitJson
{
	// Token: 0x020001F5 RID: 501
	internal enum Condition
	{
		// Token: 0x040020CA RID: 8394
		InArray,
		// Token: 0x040020CB RID: 8395
		InObject,
		// Token: 0x040020CC RID: 8396
		NotAProperty,
		// Token: 0x040020CD RID: 8397
		Property,
		// Token: 0x040020CE RID: 8398
		Value
	}
}
