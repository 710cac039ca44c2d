namespace WS2Client
{
	/// <summary>
	/// The outcome of one call, the same for every IRun whatever its service returns.
	/// </summary>
	public class OutParamsShared
	{
		public readonly int RQID;
		public readonly string Result;
		public readonly int Code;
		public readonly string Description;

		public OutParamsShared(int RQID, string Result, int Code, string Description)
		{
			this.RQID = RQID;
			this.Result = Result;
			this.Code = Code;
			this.Description = Description;
		}
	}
}
