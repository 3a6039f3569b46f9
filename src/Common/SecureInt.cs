/*
 * An int kept in memory XOR-ed with a random key, so that a memory scanner does not find the plain
 * score; the key changes with every write. Read it back with an (int) cast.
 */
namespace Zalvevex.Common
{
	public class SecureInt
	{
		private static readonly System.Random KeySource = new System.Random();

		private int _key;
		private int _hidden;

		public int Value
		{
			get { return _hidden ^ _key; }
			set
			{
				_key = KeySource.Next();
				_hidden = value ^ _key;
			}
		}

		public static explicit operator int(SecureInt secureInt)
		{
			return secureInt.Value;
		}
	}
}
