/*
 * Integer guide step ids; only steps 1 and 3 are defined here.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 请保证和新手引导配置表统一。
/// </summary>
public class GuideId
{
    public const int GuideId1 = 1;
    public const int GuideId3 = 3;
}
