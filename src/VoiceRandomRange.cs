/// <summary>
/// ボイス再生ランダムレンジ
/// </summary>
public enum VoiceRandomRange {
	/// <summary>
	/// The members are numbered 0 to 2, not by the ranges their names spell.
	/// </summary>
	OneThree,
	FourSix,
	SevenNine,
};
