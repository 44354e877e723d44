/// <summary>
/// The seven cookies, in the order orders draw them (0..6) and ButtonImage's sprites show them.
/// </summary>
public enum Items
{
    CHOCOLATECHIP,
    OATMEAL,
    SUGAR,
    PEANUTBUTTER,
    SANDWICH,
    CANDY,
    BANANA
}
