// Stand-in for the anti-cheat package's ObscuredInt (no registry serves it): the int is kept XORed
// with a key in memory and given back as a plain int. Only what ScoreManager uses.

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		static readonly int cryptoKey = new System.Random().Next(1, int.MaxValue);

		int hiddenValue;
		bool isSet;

		ObscuredInt(int value)
		{
			hiddenValue = value ^ cryptoKey;
			isSet = true;
		}

		int Value { get { return isSet ? hiddenValue ^ cryptoKey : 0; } }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

		public static implicit operator int(ObscuredInt value) { return value.Value; }

		public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.Value + 1); }

		public string ToString(string format) { return Value.ToString(format); }
	}
}
