/*
 * Serializable asset that only holds a list of mesh bundle names and a list of animation clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetDependciesInfo : ScriptableObject
{
    public List<string> meshAssets;
    public List<AnimationClip> aniClips;
}
