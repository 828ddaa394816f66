namespace QuietRead.Util
{
    /// <summary>
    /// 一个动作的热键设置，随热键设置一起以 Json 保存
    /// </summary>
    public class HotKeyModel
    {
        /// <summary>
        /// 动作名，同时是全局原子的名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 显示给用户的动作名
        /// </summary>
        public string Title { get; set; }

        public bool IsUsable { get; set; }

        public bool IsSelectCtrl { get; set; }

        public bool IsSelectAlt { get; set; }

        public bool IsSelectShift { get; set; }

        public bool IsSelectWin { get; set; }

        public EKey SelectKey { get; set; }

        /// <summary>
        /// GlobalAddAtom 返回的原子，即注册时用的热键ID
        /// </summary>
        public short HotKeyID { get; set; }

        /// <summary>
        /// 按键组合的唯一描述，用于判断热键冲突；没有选择按键时也可调用
        /// </summary>
        public string ToUniqueDesc()
        {
            string key = SelectKey == null ? "" : SelectKey.Value.ToString();
            return IsSelectCtrl + "_" + IsSelectAlt + "_" + IsSelectShift + "_" + IsSelectWin + "_" + key;
        }

        /// <summary>
        /// 校验热键是否合法
        /// </summary>
        public bool IsValid(out string tip)
        {
            if (SelectKey == null)
            {
                tip = Title + "热键没有选择按键，请重新设置！";
                return false;
            }

            tip = "";
            return true;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
