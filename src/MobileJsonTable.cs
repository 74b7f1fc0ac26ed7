/// <summary>
/// The JSON part of the mobile-config reply (between the velvito_json markers), as
/// ConfigRequestState reads it.
/// </summary>
public class MobileJsonTable
{
    public int status;
    public int zip_mode;
    public DiffFileList diff_file_list;
    public string remote_file_md5;
    public int remote_file_size;
    public string remain_file_md5;
    public int remain_file_size;
}
