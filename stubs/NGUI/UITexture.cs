// Stand-in for NGUI's UITexture (replacement): a widget drawing one texture through its own material.
using UnityEngine;

public class UITexture : UIWidget
{
	const string DefaultShader = "Unlit/Transparent Colored";

	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;
	[SerializeField] Texture mTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>The material; made from the shader (or the default one) when none is set.</summary>
	public Material material
	{
		get
		{
			if (mMat == null)
			{
				mMat = new Material(mShader != null ? mShader : Shader.Find(DefaultShader));
				mMat.mainTexture = mTexture;
			}
			return mMat;
		}
		set { mMat = value; }
	}

	public Shader shader
	{
		set
		{
			mShader = value;
			if (mMat != null) mMat.shader = value;
		}
	}

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set
		{
			mTexture = value;
			if (mMat != null) mMat.mainTexture = value;
		}
	}

	/// <summary>Also times the material colour's alpha, which the game fades.</summary>
	public override float finalAlpha
	{
		get { return base.finalAlpha * (mMat != null ? mMat.color.a : 1f); }
	}

	/// <summary>Scales to the pixel size of the shown part (uvRect) of the texture.</summary>
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		transform.localScale = new Vector3(Mathf.Round(tex.width * uvRect.width), Mathf.Round(tex.height * uvRect.height), 1f);
	}
}
