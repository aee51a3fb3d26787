/*
 * Declares FolderFactory, which currently holds no members.
 */
namespace PlcSim.Pribevex {
    class FolderFactory {
    }
}
