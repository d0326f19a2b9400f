namespace TalsaTo
{
    internal class FileName
    {
        public const string task_name = "task_opt.bin";
        public const string in_name = "IN.BIN";
        public const string out_name = "OUT.BIN";
        public const string rez_name = "rez_opt.bin";
    }
}
