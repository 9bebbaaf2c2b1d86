using System;
using System.Collections.Generic;

namespace GrapeCityInterface
{
    public class PdfExporter
    {
        public PdfExporter(string title, List<(string, string)> labelLines, List<(string name, float width, bool hidden)> columns, List<string[]> rows, string groupingTotalLabel)
        {
        }

        public void Execute(string path, bool open) => throw new NotImplementedException();
    }
}
