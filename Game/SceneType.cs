// 进入场景请求(SceneEnterMsg.sceneType)的场景类型, LogicManage.SceneType 默认 0 为普通关卡
public enum SceneType
{
	NormalScene = 0,
}
