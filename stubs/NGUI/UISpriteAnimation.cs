// Stand-in for the NGUI UI plugin: UISpriteAnimation, which steps its UISprite through the frames
// namePrefix + number (frames given by frameCount) at framesPerSecond.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public int frameCount;
	public int framesPerSecond = 30;
	public bool loop = true;

	UISprite mSprite;
	int mIndex;
	float mDelta;
	bool mActive = true;

	public void Play()
	{
		mActive = true;
	}

	void Update()
	{
		if (!mActive || frameCount <= 0 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= frameCount)
			{
				mIndex = 0;
				if (!loop) { mActive = false; return; }
			}
			if (mSprite == null) mSprite = GetComponent<UISprite>();
			if (mSprite != null) mSprite.spriteName = namePrefix + mIndex;
		}
	}
}
