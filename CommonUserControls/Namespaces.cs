// Namespaces of the common user controls that files name in their using-lines without using a
// type of them (BygningUI: UserMessages; InvoiceView: UserMessageChoice); they hold no type.
namespace CommonUserControls.UserMessages
{
}

namespace CommonUserControls.UserMessageChoice
{
}
