namespace JalbeBex
{
	public delegate void SignInCallback(string jsonResult);
}
