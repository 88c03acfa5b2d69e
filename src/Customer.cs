namespace SCAN
{
    /// <summary>
    /// 得意先（スケジュールの得意先選択用）
    /// </summary>
    public class Customer
    {
        public string Name { get; set; }

        public Customer(string name)
        {
            Name = name;
        }
    }
}
