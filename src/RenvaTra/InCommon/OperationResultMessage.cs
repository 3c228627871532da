namespace RenvaTra.InCommon
{
	/// <summary>
	/// One outcome of an operation (a validation fault, say): who reports it and what.
	/// </summary>
	public class OperationResultMessage
	{
		public object source;
		public string message;

		public override string ToString()
		{
			return string.Format("{0}: {1}", source, message);
		}
	}
}
