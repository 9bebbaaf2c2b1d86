using System;
using System.Collections.Generic;

namespace GrapeCityInterface
{
    public class ExcelExporter
    {
        public ExcelExporter(string title, List<string> headerLines, List<(string name, double width)> columns, List<string[]> rows)
        {
        }

        public void Execute(string path, bool open) => throw new NotImplementedException();
    }
}
