/*
 * A log target that asks the user before sending buffered errors. When the buffer flushes, it
 * builds a dialog text from the error messages and shows it through the navigation manager with
 * "Send" and "Don't send" buttons. Only a true result from the dialog hands the same context and
 * events to PostTarget's flush, which posts them to the configured address.
 */
namespace Rank.Gardevex.Application.Core.Logging
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using MetroLog;
    using MetroLog.Layouts;
    using MetroLog.Targets;

    using Rank.Gardevex.Application.Core.Services;

    public class ConfirmPostTarget : PostTarget
    {
        private const string TitleText = "Application Error!";

        private const string Message = "Please tell Examplesoft about this problem.";

        private const string ListHeader = "Error message:";

        private const string DialogInfo = "An error occured in the application. A log of this error has been created.";

        /// <summary>
        /// Supplies the message box. It is stored without a null check, so a null value only fails
        /// at the first flush.
        /// </summary>
        private readonly INavigationManager _navigationManager;

        public const int DefaultTreshold = 1;

        public ConfirmPostTarget(int treshold, System.Uri uri, INavigationManager navigationManager)
            : base(treshold, uri)
        {
            this._navigationManager = navigationManager;
        }

        /// <summary>
        /// The order of appends sets the dialog text: the fixed info sentence, the list header,
        /// every event message joined into one block, and then the request to report the problem.
        /// </summary>
        protected override Task DoFlushAsync(LogWriteContext context, IEnumerable<LogEventInfo> errors)
        {
            var dialogBody = new StringBuilder(DialogInfo);
            dialogBody.AppendLine(ListHeader);
            dialogBody.AppendLine(string.Join("\\n\\r", errors.Select(e => e.Message)));
            dialogBody.AppendLine(Message);

            return
                this._navigationManager.ShowMessageBox(TitleText, dialogBody.ToString(), "Send", "Don't send")
                    .ContinueWith(async t =>
                    {
                        // Reading Result rethrows inside the continuation if the message box task
                        // faulted, and in that case nothing is posted.
                        if (t.Result)
                        {
                            await base.DoFlushAsync(context, errors);
                        }
                    });
        }
    }
}
