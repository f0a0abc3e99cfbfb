using UnityEngine;

/// <summary>
/// 可视化类，镜头控制
/// </summary>
public class CameraControlPanel : PanelCommon
{
	/// <summary>
	/// 单类实例
	/// </summary>
	private static CameraControlPanel instance;
	/// <summary>
	/// 单类实例属性
	/// </summary>
	public static CameraControlPanel Instance
	{
		get { return instance; }
	}
	
	private void Awake()
	{
		instance = this;
		Hide();
	}

	private void Start()
	{
	
	}

	private void Update()
	{

	}
}
