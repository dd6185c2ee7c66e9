/*
 * Declares Sincro, the one member a view implements for this contract.
 */
namespace App.Model
{
    interface IView
    {
        void Sincro();
    }
}
