using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneBackground
{
    private UITexture mUiBackground;

    private LinkedListNode<AssetRefData> mLinkedAssetDataNode;

    #region Constructor, destructor, valuables
    public SceneBackground(UITexture pUiBackground, LinkedListNode<AssetRefData> pLinkedAssetDataNode )
    {
        mUiBackground = pUiBackground;
        mLinkedAssetDataNode = pLinkedAssetDataNode;

        MainController.SharedController.StartCoroutine( LoadBackgroundTexture() );
    }

    public void CleanBackground()
    {
        if ( mUiBackground.mainTexture == null )
            return;

        // Clearing mainTexture first makes BackgroundIsUpdated false and keeps this method from
        // releasing the same asset twice, because a second call returns at the null check above.
        mUiBackground.mainTexture = null;

        AssetRefData assetData = mLinkedAssetDataNode.Value;
        if ( assetData != null )
        {
            // This order matches UpdateBackgroundTexture, so each Use call is paired with the
            // matching Unuse.
            if ( assetData is DressBackgroundBundleRefData )
            {
                DressBackgroundBundleRefData assetDataBundle = (DressBackgroundBundleRefData)assetData;
                assetDataBundle.UnuseBackgroundTexture();
            }
            else
            if ( assetData is TextureRefData )
            {
                TextureRefData textureData = (TextureRefData)assetData;
                textureData.UnuseTexture();
            }

            // Runs after the Unuse call, so the texture just dropped can be freed with the rest.
            assetData.CleanAllUnusedDatas();
        }
    }

    public UITexture UiBackground
    {
        get
        {
            return mUiBackground;
        }
    }

    public LinkedListNode<AssetRefData> LinkedAssetDataNode
    {
        get
        {
            return mLinkedAssetDataNode;
        }
    }

    public bool BackgroundIsUpdated
    {
        get
        {
            return mUiBackground.mainTexture != null;
        }
    }
    #endregion

    #region Functions
    public void SwitchLinkedAssetDataNode( LinkedListNode<AssetRefData> pAssetDataNode )
    {
        // no real switch done, return immediately
        if ( pAssetDataNode == mLinkedAssetDataNode )
            return;

        // switch buy clean current first
        CleanBackground();

        // then switch to new data
        mLinkedAssetDataNode = pAssetDataNode;
        // start loading texture
        MainController.SharedController.StartCoroutine( LoadBackgroundTexture() );
    }

    /// <summary>
    /// Runs on the shared controller, not on this object. After a switch, an older coroutine that
    /// finishes later leaves the texture to the newer one.
    /// </summary>
    private IEnumerator LoadBackgroundTexture()
    {
        LinkedListNode<AssetRefData> assetDataNode = mLinkedAssetDataNode;
        if ( mLinkedAssetDataNode == null )
            yield break;

        AssetRefData assetData = mLinkedAssetDataNode.Value;
        if ( assetData == null )
            yield break;

        // wait until all data loaded
        while ( ! assetData.IsDownloaded )
        {
            yield return new WaitForEndOfFrame();
        }

        // switched away meanwhile, or already updated by a newer load of the same node
        if ( assetDataNode != mLinkedAssetDataNode || BackgroundIsUpdated )
            yield break;

        // data is already download, update texture now
        UpdateBackgroundTexture();

        MainController.SharedController.RequestCleanAssets();
    }

    private void UpdateBackgroundTexture()
    {
        Texture2D textureTmp = null;
        if ( mLinkedAssetDataNode.Value is DressBackgroundBundleRefData )
        {
            DressBackgroundBundleRefData backgroundData = (DressBackgroundBundleRefData)mLinkedAssetDataNode.Value;
            textureTmp = backgroundData.UseBackgroundTexture();
        }
        else
        if ( mLinkedAssetDataNode.Value is TextureRefData )
        {
            TextureRefData textureData = (TextureRefData)mLinkedAssetDataNode.Value;
            textureTmp = textureData.UseTexture();
        }

        // With no texture, the old UI state is left as it is, and the UV rect is normalized only
        // for a real texture.
        if ( textureTmp != null )
        {
            mUiBackground.mainTexture = textureTmp;
            mUiBackground.name = textureTmp.name;

            MainController.SharedController.NormalizeTextureUVRect( mUiBackground );
        }
    }
    #endregion
}
