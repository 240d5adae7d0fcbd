namespace JalbeBex
{
	public delegate void PayWithProductIDCallback(string jsonResult);
}
