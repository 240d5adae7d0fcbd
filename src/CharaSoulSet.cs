/// <summary>
/// Which stat or skill a soul raises: the "set" column of chara_soul_mast (read together with its type: sta, fav, chg,
/// chr, dsh, atk, equ).
/// </summary>
public enum CharaSoulSet
{
	atk = 1,
	def,
	hp,
	tec,
	luk,
	ldr,
	mvw,
	chg,
	pow,
	tim,
	num,
	spw,
	gug,
	btm,
	sbt,
	cs1,
	ch1,
	ch3,
	dsh,
	da3,
	jur1,
	ju1,
	bow,
	ea1,
	eax,
	thr,
}
