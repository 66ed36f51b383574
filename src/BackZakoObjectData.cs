/*
 * Stores three values for one background zako object: a number, an order and a BACK_ZAKO_POS
 * position from ZakoBackController. They are kept as public fields with setter and getter pairs.
 */
using UnityEngine;

public class BackZakoObjectData : MonoBehaviour
{
    public int _backZakoNum;

    public int _order;

    public ZakoBackController.BACK_ZAKO_POS _pos;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Assigns all three values through the individual setters, in one call.
    /// </summary>
    public void setDate(int backZakoNum, int order, ZakoBackController.BACK_ZAKO_POS pos)
    {
        setBackZakoNum(backZakoNum);
        setOrder(order);
        setPos(pos);
    }

    public void setBackZakoNum(int backZakoNum)
    {
        _backZakoNum = backZakoNum;
    }

    public void setOrder(int order)
    {
        _order = order;
    }

    public void setPos(ZakoBackController.BACK_ZAKO_POS pos)
    {
        _pos = pos;
    }

    public int getBackZakoNum()
    {
        return _backZakoNum;
    }

    public int getBackZakoOrder()
    {
        return _order;
    }

    public ZakoBackController.BACK_ZAKO_POS getBackZakoPos()
    {
        return _pos;
    }
}
