// 动画、提示结束后的回调
public delegate void voidDelegate();
