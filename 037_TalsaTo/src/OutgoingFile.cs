namespace TalsaTo
{
    public class OutgoingFile
    {
        public string Name { get; }
        public byte[] Data { get; }
        public OutgoingFile(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }
    }
}
