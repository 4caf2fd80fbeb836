/*
 * Holds an invoice file's name, location and batch details. For a batch, it writes the invoice
 * file and then a customers file through one shared FileGenerator, as set by the InvoiceFileType,
 * InvoiceFileLocation and InvoiceFileExtension parameters.
 */
using RaldaFen.LeaseInvoicing;
using FDVLib;
namespace RaldaFen.InvoiceFileGeneration
{
    public class InvoiceFile
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string FileExtension { get; set; }
        public int BatchId { get; set; }
        public string BatchDescription { get; set; }
        public string ResultMessage { get; set; }
        public LeaseInvoice Invoice { get; set; }

        public InvoiceFile()
        {
            FileName = "invoicefile";
            FilePath = "c:\\temp";
            FileExtension = "inv";
        }

        public void GenerateInvoiceFileForBatch(int batchId,string batchDescription)
        {
            BatchId = batchId;
            BatchDescription = batchDescription;
            string fileType = cStartData.GetJTParameter("InvoiceFileType");
            if (fileType != null && fileType.Length > 0)
            {
                string filePath = cStartData.GetJTParameter("InvoiceFileLocation");
                string fileExtension = cStartData.GetJTParameter("InvoiceFileExtension");
                FileGenerator fileGenerator = new FileGenerator(null);
                // The path is joined without a separator, so the location must end with one:
                // location c:\inv\, description B12 and extension txt give c:\inv\B12.txt.
                fileGenerator.GenerateFile(fileType, BatchId, BatchDescription, filePath + BatchDescription +"."+fileExtension);
                Fakturering.GenerateCustomersFile(fileGenerator, BatchId, BatchDescription);
            }
            else
            {
                // The Norwegian message says the setup for invoice files is missing; no file is
                // written in this case.
                ResultMessage = "Det mangler oppsett for generering av fakturafiler";
            }
        }
    }
}
