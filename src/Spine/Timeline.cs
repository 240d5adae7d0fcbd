namespace Spine
{
	// Token: 0x020004C8 RID: 1224
	public interface Timeline
	{
		// Token: 0x06002359 RID: 9049
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
