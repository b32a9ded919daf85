using System;
using System.ComponentModel;

namespace DalviTraManager
{
    /// <summary>
    /// 加载提示：主窗口按 IsLoading 显示带 Text 的加载层
    /// </summary>
    public static class LoadingManager
    {
        private static bool isLoading;
        private static string text;

        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        public static bool IsLoading
        {
            get { return isLoading; }
            private set { isLoading = value; Raise("IsLoading"); }
        }

        public static string Text
        {
            get { return text; }
            private set { text = value; Raise("Text"); }
        }

        public static void Show(string loadingText)
        {
            Text = loadingText;
            IsLoading = true;
        }

        public static void Hide()
        {
            IsLoading = false;
            Text = null;
        }

        private static void Raise(string name)
        {
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(name));
        }
    }
}
