/// <summary>
/// 交換品の種類（ExchangerVO.goods_type の値の別名）.
/// </summary>
public static class GOODS_TYPE
{
	public const ExchangerVO.GoodsType CHARA = ExchangerVO.GoodsType.cha;
}
