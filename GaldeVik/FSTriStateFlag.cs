namespace GaldeVik {
	/// <summary>
	/// A three state flag: true, false or indefinite (FSTriStateFlagValue), as FSConvert.ToTriState
	/// gives it.
	/// </summary>
	public struct FSTriStateFlag {
		public FSTriStateFlag(bool value) {
			Value = value ? FSTriStateFlagValue.True : FSTriStateFlagValue.False;
		}

		public FSTriStateFlagValue Value { get; private set; }

		public static implicit operator FSTriStateFlag(FSTriStateFlagValue value) {
			FSTriStateFlag flag = new FSTriStateFlag();
			flag.Value = value;
			return flag;
		}
	}
}
