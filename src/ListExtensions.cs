namespace System.Collections.Generic.Extensions
{
}
