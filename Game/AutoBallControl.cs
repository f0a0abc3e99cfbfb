//击杀掉落的气血球类型: Max 表示未指定
public class AutoBallControl
{
    public class eBallType
    {
        public const ENUM_SCENE_DROP Max = ENUM_SCENE_DROP.test6 + 1;
    }
}
