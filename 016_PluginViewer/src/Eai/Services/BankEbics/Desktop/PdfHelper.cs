/*
 * Merges two in-memory PDF documents into one new PDF with iTextSharp. Concat wraps each byte
 * array in a PdfReader and passes both to _concat. _concat copies every page of the first reader,
 * then every page of the second, onto new pages of a single writer. Each copied page keeps its own
 * size, and pages rotated by 90 or 270 degrees are turned upright.
 */
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Eai.Services.BankEbics.Desktop
{
    internal static class PdfHelper
    {
        /// <summary>
        /// The loop walks pdfReader1 first and then pdfReader2. After the second reader it sets the
        /// reader to null, which ends the loop, so pages always come out in the order pdf1 then
        /// pdf2.
        /// </summary>
        private static MemoryStream _concat(PdfReader pdfReader1, PdfReader pdfReader2)
        {
            MemoryStream retour = null;
            MemoryStream ms = new System.IO.MemoryStream();
            int i = 1;
            int n = 0;

            // The document starts at the size of page 1 of the first reader. Each page then sets
            // its own size before NewPage, so a mix of portrait and landscape pages keeps every
            // page's shape.
            iTextSharp.text.Document document = new iTextSharp.text.Document(pdfReader1.GetPageSizeWithRotation(1));
            PdfWriter writer = PdfWriter.GetInstance(document, ms);
            document.Open();

            PdfContentByte cb = writer.DirectContent;
            PdfImportedPage page;
            int curRotation;

            PdfReader currentPdfDoc = pdfReader1;
            while (null != currentPdfDoc)
            {
                int j = 0;
                n = currentPdfDoc.NumberOfPages;
                while (j < n)
                {
                    j++;

                    document.SetPageSize(currentPdfDoc.GetPageSizeWithRotation(j));
                    document.NewPage();

                    page = writer.GetImportedPage(currentPdfDoc, j);
                    curRotation = currentPdfDoc.GetPageRotation(j);

                    // For 90 and 270 degree pages, the matrix (0, -1, 1, 0, 0, height) turns the
                    // imported page a quarter turn. It then shifts the page up by the rotated
                    // height so it lands inside the page box.
                    if (curRotation == 90 || curRotation == 270)
                    {
                        cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0,
                                                currentPdfDoc.GetPageSizeWithRotation(j).Height);
                    }
                    else
                    {
                        cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
                    }
                }

                i++;
                if (currentPdfDoc == pdfReader1)
                    currentPdfDoc = pdfReader2;
                else
                    currentPdfDoc = null;
            }
            document.Close();

            // Closing the document finishes writing the PDF into ms. ToArray still works on a
            // closed MemoryStream.
            retour = new System.IO.MemoryStream(ms.ToArray());

            return retour;
        }

        public static byte[] Concat(byte[] pdf1, byte[] pdf2)
        {
            PdfReader pdfReader1 = null;
            pdfReader1 = new PdfReader(pdf1);
            PdfReader pdfReader2 = new PdfReader(pdf2);
                       
            MemoryStream memoStream = PdfHelper._concat(pdfReader1, pdfReader2);

            if (null != memoStream)
            {
                return memoStream.ToArray();
            }

            return null;
        }
    }
}
