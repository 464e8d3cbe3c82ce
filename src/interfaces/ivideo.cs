/*
 * Video contract: add, page, detail, delete and publish recordings, plus a student's searchable
 * list and view-count updates.
 */
using fentera.entity;
using System.Collections.Generic;


namespace fentera.interfaces
{
    public interface ivideo
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);
        tb_video_recordings add_video(tb_video_recordings _addvideomodel);
        /// <summary>
        /// Here entity resolves to the fentera.entity namespace, because this code sits inside
        /// fentera.
        /// </summary>
        entity.WISELista<Video> listar(Video video, int pageNo, int orderBy);
        /// <summary>
        /// detail takes an int ID, while delete and publish_unpublish take long IDs.
        /// </summary>
        tb_video_recordings detail(int id);
        string delete(long id);
        List<VideoAluno> listar_video_aluno(long alunoId, string searchText, int page);
        int publish_unpublish(long video_id, long updated_by, bool is_publish);
        int update_view_count(long id_video, bool is_complete_viewed, long id_aluno);
    }
}
