namespace LitJson
{
	// Token: 0x020001EC RID: 492
	// (Invoke) Token: 0x06000C47 RID: 3143
	internal delegate void ExporterFunc(object obj, JsonWriter writer);

	// Token: 0x020001FC RID: 508
	// (Invoke) Token: 0x06000C8E RID: 3214
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
}
