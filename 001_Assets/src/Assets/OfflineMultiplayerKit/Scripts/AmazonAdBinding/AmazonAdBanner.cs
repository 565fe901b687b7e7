/*
 * Option sets for a banner ad binding: banner size, creative type, on-screen placement and
 * targeted gender; Auto is the default size value.
 */
using UnityEngine;

public enum AmazonBannerSize
{
    Auto,
    Size300x50,
    Size320x50,
    Size300x250,
    Size600x90,
    Size728x90,
    Size1024x50
}

public enum AmazonBannerType
{
    ImageBanner,
    MRAID1,
    MRAID2
}

public enum AmazonBannerPlacement
{
    TopCenter,
    BottomCenter
}

public enum AmazonTargetGender
{
    Female,
    Male,
    Unknown
}
