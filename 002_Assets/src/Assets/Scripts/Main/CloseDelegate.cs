// 弹窗关闭时的回调
public delegate void CloseDelegate();
