namespace JalbeBex
{
	public enum OverseasServerDefineType
	{
		Public1,
		Public2,
		Public3,
		Elvalor,
		Sdw,
		TW_Release,
		Selnevo_asia,
		TW,
		MAX
	}
}
