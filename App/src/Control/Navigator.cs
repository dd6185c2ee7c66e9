/*
 * Keeps the app's single navigation history. Every NavigateTo overload turns its input into a
 * Destination and an action, and SetDestination pushes the previous current entry onto a stack.
 * ComeBack and GoToHome restore entries from that stack. GetDestinationType maps server
 * destination ids, and unknown ids become Home. The constructor makes Home current while the stack
 * is empty, so Home is pushed only at the first navigation and then stays as the stack's bottom
 * entry.
 */
using System;
using System.Collections.Generic;
using App.Model;
using Core.Model;
using Type = App.Model.Type;

namespace App.Control
{
    internal sealed class Navigator
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe one-time creation, so concurrent first reads of
        /// Instance share one Navigator.
        /// </summary>
        static readonly Lazy<Navigator> _Instance = new Lazy<Navigator>(() =>
            {
                return new Navigator();
            });
        static internal Navigator Instance { get { return _Instance.Value; } }

        /// <summary>
        /// Holds previous entries only; the current entry lives in CurrentDestination and enters
        /// the stack only when it is replaced.
        /// </summary>
        Stack<Navigation> navigatorStack;
        public Navigation CurrentDestination { get; set; }
        /// <summary>
        /// A null current entry is not pushed, so the first call, from the constructor, leaves the
        /// stack empty.
        /// </summary>
        void SetDestination(Type.Destination destination, string action)
        {
            if (this.CurrentDestination != null)
            {
                this.navigatorStack.Push(this.CurrentDestination);
            }

            this.CurrentDestination = new Navigation { Destination = destination, action = action };
        }
        /// <summary>
        /// Maps a server destination id to a Destination: ids 5 and 29 both give Webview, 25 and 26
        /// give ExternalWebview, and an unlisted id such as 7 falls back to Home.
        /// </summary>
        Type.Destination GetDestinationType(int idDestination)
        {
            Type.Destination _destination = Type.Destination.Home;
        
        switch (idDestination)
        {
            case 29:
            case 5:
                _destination = Type.Destination.Webview;
                break;
            case 8:
                _destination = Type.Destination.ContentsList;
                    break;
            case 9:
                _destination = Type.Destination.ContentDetail;
                    break;
            case 10:
                _destination = Type.Destination.Card;
                    break;
            case 11:
                _destination = Type.Destination.Movements;
                    break;
            case 13:
                _destination = Type.Destination.Companies;
                    break;
            case 23:
                _destination = Type.Destination.QRReader;
                    break;
            case 25:
            case 26:
                _destination = Type.Destination.ExternalWebview;
                    break;
            case 27:
                _destination = Type.Destination.DialComposer;
                    break;
            case 28:
                _destination = Type.Destination.MailComposer;
                    break;
            default:
                break;
        }
        return _destination;
        }
        public Navigator() : base()
        {
            this.navigatorStack = new Stack<Navigation>();
            this.SetDestination(Type.Destination.Home,"");
        }
        public void NavigateTo(MenuModel menu)
        {
            this.SetDestination(this.GetDestinationType(menu.IdDestination), menu.Action);
        }
        public void NavigateTo(ConsoleModel console)
        {
            this.SetDestination(this.GetDestinationType(console.IdDestination),console.Action);
        }
        public void NavigateTo(GalleryModel gallery)
        {
            this.SetDestination(this.GetDestinationType(gallery.IdDestination), gallery.Action);
        }
        public void NavigateTo(int idDestination, string action)
        {
            this.SetDestination(this.GetDestinationType(idDestination), action);
        }
        public void NavigateTo(Type.Destination destination,string action)
        {
            this.SetDestination(destination, action);
        }
        /// <summary>
        /// The current entry is discarded, not pushed. When one entry is left it is only peeked, so
        /// repeated calls keep returning it: after Home then Card the stack is [Home], and ComeBack
        /// makes Home current while the stack stays [Home]. On an empty stack Pop throws
        /// InvalidOperationException.
        /// </summary>
        public Navigation ComeBack()
        {
            if(this.navigatorStack.Count==1)
            {
                this.CurrentDestination = this.navigatorStack.Peek();
            }
            else
            {

                this.CurrentDestination= this.navigatorStack.Pop();
            }
            


            return this.CurrentDestination;
        }
        /// <summary>
        /// Reads history without changing it; Peek throws InvalidOperationException when the stack
        /// is empty.
        /// </summary>
        public Navigation GetLastDestination()
        {
            return this.navigatorStack.Peek();
        }
        /// <summary>
        /// Judged by the current destination only, not by stack depth.
        /// </summary>
        public bool CanGoBack()
        {
            return this.CurrentDestination.Destination != Type.Destination.Home;
        }
        public Navigation GoToHome()
        {
            // Pops down to the single bottom entry, which is the first Home, dropping all later
            // history. Before any navigation the stack is empty and the first Home stays current.
            while (this.navigatorStack.Count > 1)
            {
                this.CurrentDestination = this.navigatorStack.Pop();
            }
            if (this.navigatorStack.Count > 0)
            {
                CurrentDestination = this.navigatorStack.Peek();
            }
            return CurrentDestination;
        }
    }
}
