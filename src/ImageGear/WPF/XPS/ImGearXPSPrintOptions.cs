using System.Printing;
using System.Windows.Controls;
using System.Windows;

namespace ImageGear.WPF.XPS
{
	/// <summary>
	/// This class provides an encapsulation of the needed properties to print an XPS document.
	/// </summary>
    public sealed class ImGearXPSPrintOptions
    {
        /// <summary>
        /// Stored as given, with no checks; any of the three may be null.
        /// </summary>
        private PrintQueue _printQueue;
        private PrintTicket _printTicket;
        private PageRange _pageRange;

		// [Visual Basic]
		// Public ReadOnly Property PrintQueue As PrintQueue
		// [C#]
		// public PrintQueue PrintQueue
		// [C++]
		// public: __property PrintQueue PrintQueue| {get;}
		// [JScript]
		// ImGearXPSPrintOptions.PrintQueue
		/// <summary>
		/// Gets the destination printer queue.
		/// </summary>
		public PrintQueue PrintQueue { get { return _printQueue; } }

		// [Visual Basic]
		// Public ReadOnly Property PrintTicket As PrintTicket
		// [C#]
		// public PrintTicket PrintTicket
		// [C++]
		// public: __property PrintTicket PrintTicket| {get;}
		// [JScript]
		// ImGearXPSPrintOptions.PrintTicket
		/// <summary>
		/// Gets the user-defined print settings.
		/// </summary>
        public PrintTicket PrintTicket { get { return _printTicket; } }

		// [Visual Basic]
		// Public ReadOnly Property PageRange As PageRange
		// [C#]
		// public PageRange PageRange
		// [C++]
		// public: __property PageRange PageRange| {get;}
		// [JScript]
		// ImGearXPSPrintOptions.PageRange
		/// <summary>
		/// Gets a range of pages to print.
		/// </summary>
        public PageRange PageRange { get { return _pageRange; } }

		// [Visual Basic]
		// Private Sub New()
		// [C#]
		// private ImGearXPSPrintOptions()
		// [C++]
		// private public: ImGearXPSPrintOptions()
		// [JScript]
		// privateImGearXPSPrintOptions()
        private ImGearXPSPrintOptions() { }

		/**
		 * @sa Documentation/Classes/Multimedia/WPF/XPS/ImGearXPSPrintOptions--ImGearXPSPrintOptions--system_printing_system_printing_queue--system_printing_system_printing_ticket--system_windows_controls_system_windows_controls_page_range.ims
		 */
		// [Visual Basic]
		// Public Sub New(printQueue As PrintQueue, [printTicket As PrintTicket], [pageRange As PageRange])
		// [C#]
		// public ImGearXPSPrintOptions(PrintQueue printQueue, [PrintTicket printTicket], [PageRange pageRange])
		// [C++]
		// public: ImGearXPSPrintOptions(PrintQueue* printQueue, PrintTicket* printTicket,
		// 	 PageRange* pageRange);
		// [JScript]
		// function ImGearXPSPrintOptions(
		// 	 printQueue : PrintQueue, printTicket : PrintTicket, pageRange : PageRange);
		/// <summary>
		/// Creates an instance of the ImGearXPSPrintOptions.
		/// </summary>
		/// <param name="printQueue">Target printer queue.</param>
		/// <param name="printTicket">User print settings.</param>
		/// <param name="pageRange">Page range to print.</param>
        public ImGearXPSPrintOptions(PrintQueue printQueue, PrintTicket printTicket, PageRange pageRange)
        {
            // The values are fixed once the object is built; no members change them.
            _printQueue = printQueue;
            _printTicket = printTicket;
            _pageRange = pageRange;
        }
    }
}
