/// <summary>
/// Item ids as in the item table ("itemId", and the "fid" of item objects). The salves must stay
/// consecutive: GetHeroExpItemList walks from HeroExpSalve1 to HeroExpSalve5.
/// </summary>
public enum ItemId
{
    NotFound = -1,
    None = 0,
    Shield = 1,             //护盾
    Revenge = 2,            //复仇
    VIP = 3,                //VIP
    SuperRevenge = 6,       //超级复仇
    HeroExpSalve1 = 7,      //英雄经验药水
    HeroExpSalve2 = 8,
    HeroExpSalve3 = 9,
    HeroExpSalve4 = 10,
    HeroExpSalve5 = 11,
    Stimulant = 13,         //兴奋剂
    Fix = 17,               //修理
    Stimulant_Speed = 18,
    GoldBuff = 20,          //双倍金币
    GoldFifthBuff = 22,     //五倍金币
}
