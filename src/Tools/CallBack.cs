namespace Tools
{
	/// <summary>Callbacks the client hands to its tweens, sockets and loaders.</summary>
	public delegate void CallBack();

	public delegate void CallBackArg<T>(T arg);

	public delegate void CallBackArg<T1, T2>(T1 arg1, T2 arg2);
}
