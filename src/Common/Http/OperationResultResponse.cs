/*
 * Carries a server reply's single success flag, which is settable and defaults to false.
 */
namespace Zalvevex.Common.Http
{
	public class OperationResultResponse
	{
		public OperationResultResponse()
		{
		}

		/// <summary>
		/// Operation result. If <c>False</c>, then there are some errors.
		/// </summary>
		public bool OperationResult { get; set; }
	}
}
