namespace MultinV5
{
    /// <summary>
    /// Pairs a text label with a byte value; defaults are null and 0.
    /// </summary>
    class InputOutputOption
    {
        public string DisplayName { get; set; }
        public byte AssociatedValue { get; set; }
    }
}
