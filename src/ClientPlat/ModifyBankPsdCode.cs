namespace ClientPlat
{
    //修改银行密码返回码
    public enum ModifyBankPsdCode :uint
    {
        //保存成功
        Success = 1,
        //密码错误
        Error = 2
    }
}
