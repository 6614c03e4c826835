/*
 * Turns a list of objects into a one-sheet Excel workbook without an Excel library. CreateTable<T>
 * builds a DataTable whose columns mirror T's readable public properties, FromDataTable<T> fills
 * it with one row per item, and Export writes the table as the zip of XML parts that makes an
 * .xlsx file. Both table calls need the same T so that column names match property names. Planilha
 * and Celula write each value as an inline string, a number or a boolean, with text passed through
 * Xml.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;

namespace LordaVio.Shared.Packages.Common.Helpers
{
    /// <summary>Builds report tables from a type's public properties and writes them as an Excel workbook (.xlsx).</summary>
    public static class ExcelHelper
    {
        /// <summary>An empty table with one column per public readable property of T (nullable types by their underlying type).</summary>
        public static DataTable CreateTable<T>()
        {
            // The table is named after the type. Export takes its own sheet name, so this name
            // doesn't reach the file.
            var table = new DataTable(typeof(T).Name);
            foreach (var property in Propriedades<T>())
            {
                // A DataColumn can't have a Nullable<T> type, so an int? property becomes an int
                // column. Nulls are then held as DBNull, which columns accept by default.
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }

            return table;
        }

        /// <summary>Adds one row per item to a table made by CreateTable&lt;T&gt;().</summary>
        public static void FromDataTable<T>(DataTable table, IEnumerable<T> itens)
        {
            var propriedades = Propriedades<T>();
            foreach (var item in itens)
            {
                var row = table.NewRow();
                foreach (var property in propriedades)
                {
                    // DataRow rejects a plain null for a value-type column, so a null property is
                    // stored as DBNull.Value, which Celula writes as an empty cell. The indexer
                    // throws if the table has no column with the property's name.
                    row[property.Name] = property.GetValue(item) ?? DBNull.Value;
                }

                table.Rows.Add(row);
            }
        }

        /// <summary>Writes the table to filePath as a one-sheet .xlsx workbook (header row + one row per table row).</summary>
        public static void Export(DataTable table, string filePath, string sheetName)
        {
            // GetFullPath makes a bare file name resolve against the current directory, where
            // GetDirectoryName alone would return an empty string that CreateDirectory rejects.
            // CreateDirectory does nothing when the folder already exists.
            var pasta = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(pasta);

            // FileMode.Create replaces an existing file. The zip is disposed before the stream,
            // and that is when it writes its central directory.
            using (var arquivo = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            using (var zip = new ZipArchive(arquivo, ZipArchiveMode.Create))
            {
                // The sheet path appears here, in xl/_rels/workbook.xml.rels and in the entry name
                // below. All three must change together.
                Escrever(zip, "[Content_Types].xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>" +
                    "</Types>");
                Escrever(zip, "_rels/.rels",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/>" +
                    "</Relationships>");
                // r:id="rId1" points into xl/_rels/workbook.xml.rels, which is a separate scope
                // from the rId1 in _rels/.rels. The sheet name passes through Xml so that quotes
                // and ampersands stay valid XML.
                Escrever(zip, "xl/workbook.xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                    "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                    $"<sheets><sheet name=\"{Xml(sheetName)}\" sheetId=\"1\" r:id=\"rId1\"/></sheets>" +
                    "</workbook>");
                Escrever(zip, "xl/_rels/workbook.xml.rels",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>" +
                    "</Relationships>");
                Escrever(zip, "xl/worksheets/sheet1.xml", Planilha(table));
            }
        }

        private static PropertyInfo[] Propriedades<T>()
        {
            // Indexers are excluded because GetValue without index arguments would throw on them.
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanRead && x.GetIndexParameters().Length == 0)
                .ToArray();
        }

        private static string Planilha(DataTable table)
        {
            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
            xml.Append("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");

            // Cells carry no r reference, so each one takes the next column. That is why empty
            // values still emit an empty cell.
            xml.Append("<row r=\"1\">");
            foreach (DataColumn column in table.Columns)
            {
                xml.Append(CelulaTexto(column.ColumnName));
            }

            xml.Append("</row>");

            // Data rows start at 2, after the header. A table with no rows gives a sheet with only
            // the header.
            var linha = 2;
            foreach (DataRow row in table.Rows)
            {
                xml.Append($"<row r=\"{linha++}\">");
                foreach (DataColumn column in table.Columns)
                {
                    xml.Append(Celula(row[column]));
                }

                xml.Append("</row>");
            }

            xml.Append("</sheetData></worksheet>");
            return xml.ToString();
        }

        private static string Celula(object valor)
        {
            switch (valor)
            {
                case null:
                case DBNull _:
                    return "<c/>";
                case bool b:
                    return $"<c t=\"b\"><v>{(b ? 1 : 0)}</v></c>";
                case byte _:
                case short _:
                case int _:
                case long _:
                case float _:
                case double _:
                case decimal _:
                    // Invariant culture keeps the dot as the decimal separator, so 1234.5m is
                    // written as 1234.5 whatever the machine's culture.
                    return $"<c><v>{Convert.ToString(valor, CultureInfo.InvariantCulture)}</v></c>";
                case DateTime data:
                    // Dates become text in day/month/year hour:minute:second form. Excel shows
                    // them as written but treats them as text, not as date values.
                    return CelulaTexto(data.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                default:
                    // Strings and every other type (enums, Guid, unsigned integers) are written as
                    // text. An enum gives its member name here, not its description.
                    return CelulaTexto(Convert.ToString(valor, CultureInfo.InvariantCulture));
            }
        }

        private static string CelulaTexto(string texto)
        {
            // Inline strings avoid a shared-strings part. xml:space="preserve" keeps leading and
            // trailing spaces.
            return $"<c t=\"inlineStr\"><is><t xml:space=\"preserve\">{Xml(texto)}</t></is></c>";
        }

        private static string Xml(string texto)
        {
            // XML 1.0 forbids control characters other than tab, line feed and carriage return, so
            // the rest are dropped before escaping. Null becomes empty text.
            var semControle = new string((texto ?? string.Empty).Where(x => x == '\t' || x == '\n' || x == '\r' || !char.IsControl(x)).ToArray());
            // SecurityElement.Escape replaces <, >, &, " and ' with their entities.
            return SecurityElement.Escape(semControle);
        }

        private static void Escrever(ZipArchive zip, string nome, string conteudo)
        {
            // The encoding writes no byte-order mark, matching the UTF-8 declaration in each part.
            // Disposing the writer closes the entry, which must happen before the next CreateEntry
            // because a zip in Create mode allows only one open entry at a time.
            using (var writer = new StreamWriter(zip.CreateEntry(nome).Open(), new UTF8Encoding(false)))
            {
                writer.Write(conteudo);
            }
        }
    }
}
