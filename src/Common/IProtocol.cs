namespace Common
{
	/// <summary>
	/// The ids of a message head.
	/// </summary>
	public interface INetHead
	{
		uint MainID { get; }

		uint AssID { get; }

		uint HandleCode { get; }
	}

	/// <summary>
	/// One message: its head ids and its body.
	/// </summary>
	public interface IProtocol : INetHead
	{
		/// <summary>
		/// The body, without the head.
		/// </summary>
		byte[] GetData();

		int GetDataSize();

		/// <summary>
		/// Head and body as sent.
		/// </summary>
		byte[] Getpackage();
	}

	/// <summary>
	/// Handles a received message.
	/// </summary>
	public delegate void PrecessPackage(IProtocol package);
}
