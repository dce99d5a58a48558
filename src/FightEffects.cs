/// <summary>
/// Names the effect asset paths used in battle, as shared static strings: a bomb warhead, a corpse
/// explosion, and the trajectory, impact, fire, smoke and spreading-smoke pieces of one effect set.
/// </summary>
public class FightEffects
{
    //炸弹弹头特效
    public static readonly string PlaneEffectBomb = "Effects/zhadan_dantou";
    //尸体爆炸特效
    public static readonly string PlaneEffectExpilotion = "Effects/T_baozha_zongdu";
    //弹道
    public static readonly string APQ_Dandao= "Effects/T_APQ_dandao";
    //特效落点
    public static readonly string APQ_Dimian= "Effects/T_APQ_dimian_dankong";
    //爆炸区域
    public static readonly string APQ_Qianghuo= "Effects/T_APQ_QKhuoyan02";
    //爆炸冒烟
    public static readonly string APQ_Yan= "Effects/T_APQ_QKyanwu";
    //散烟
    public static readonly string APQ_KuoSan= "Effects/T_APQ_KSyanwu03";
}
