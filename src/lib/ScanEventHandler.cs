namespace SCAN.lib
{
    // スキャン結果の通知
    public delegate void ScanEventHandler(string result);
}
