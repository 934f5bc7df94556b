namespace WebSailing
{
    public class LoadErrorSwitcherResult
    {
        /// <summary>エラーページを表示しない</summary>
        public bool IsSlow;
        public string Error_Code;
        public string Error_Dec;
        /// <summary>一度だけ読み込みを許可するURL</summary>
        public string OnetimeWhite;
    }
}
