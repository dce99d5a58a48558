using UnityEngine;


/**
 * SDK相关插件类型
 */
public enum PlatformType
{
    /// <summary>
    /// Stored as integers; 30 marks WSA, so a new store should take a value below it.
    /// </summary>
    PLATFORMTYPE_UNKNOWN = 0,                    		// 未知类型
    PLATFORMTYPE_DESIGNER = 1,                  		// 在编辑器
    PLATFORMTYPE_FD_APPSTORE = 2,               		// appstore
    PLATFORMTYPE_FD_IOS = 3,                    		// iOS
    PLATFORMTYPE_FD_ANDROID = 4,                		// Android 
    PLATFORMTYPE_FACEBOOK = 5,                  		// Facebook
	PLATFORMTYPE_GOOGLEPLAY = 6,                		// Google Play 		
    //WSA专用
    PLATFORMTYPE_FD_WSA = 30,
};
