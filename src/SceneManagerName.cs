/// <summary>
/// Scenes by build index: the value is cast to and from Scene.buildIndex.
/// </summary>
public enum SceneManagerName
{
    Null = 0,       //加载场景
    EduMain = 1,    //主界面
    Game = 2,       //战斗
    OpenCG = 3,     //开场动画
    GameOver = 4,   //结算
    Transition = 5, //过渡场景
}
