/*
 * Declares DefaultDrawerViewModel, a class with no members or state.
 */
namespace JalvoZo.ViewModel;

public class DefaultDrawerViewModel
{

}
