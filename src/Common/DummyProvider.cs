using UnityEngine;

namespace Zalvevex.Common
{
	public class DummyProvider : AdProvider
	{
		public override string ToString()
		{
			return "Null current ad provider";
		}
	}
}
