using System;
using System.Reflection;

namespace LitJson
{
	// Token: 0x020001F6 RID: 502
	internal struct PropertyMetadata
	{
		// Token: 0x040020CF RID: 8399
		public MemberInfo Info;

		// Token: 0x040020D0 RID: 8400
		public bool IsField;

		// Token: 0x040020D1 RID: 8401
		public Type Type;
	}
}
