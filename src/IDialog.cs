/*
 * Lets a dialog ask its host to close it with a nullable result and text.
 */
using System;

namespace ValvaTo;

public interface IDialog
{
    /// <summary>
    /// 用于Dialog实现类关闭弹窗并提供一个返回值
    /// </summary>
    event Action<bool?, string> RequestClose;
}
