-- Stored procedures that Infra.Helper calls, for PostgreSQL (the Oracle stand-in calls PKG.PROC as
-- function pkg.proc; a refcursor OUT parameter gives the reader's rows; UDTs arrive as jsonb).
CREATE TABLE IF NOT EXISTS dual (dummy varchar(1));
INSERT INTO dual SELECT 'X' WHERE NOT EXISTS (SELECT 1 FROM dual);

-- locks
-- One row per locked record. pkg_lock.lockcommon: p_action CHECK / ACQUIRE / RELEASE on the row that p_lock_obj
-- (TYPE_LOCK_OBJ as json) names by tbl_name and row_id, for its lock_by. A row another user locked less than
-- p_elapsed_time minutes ago is refused (err_code 20100); the holder may re-acquire; release frees it.
-- The cursor gives one row: the holder (lock_uid, lock_by, ...) and err_code / err_msg.
CREATE SCHEMA IF NOT EXISTS pkg_lock;
CREATE TABLE IF NOT EXISTS lock_rec (
    lock_uid bigserial, tbl_name varchar(128) NOT NULL, row_id varchar(128) NOT NULL, seq_no numeric,
    lock_by varchar(64), updt_stamp timestamp, group_key bigint, process_typ varchar(10), agent_uid bigint,
    session_uid bigint, program varchar(128), client_ip varchar(64), PRIMARY KEY (tbl_name, row_id));
CREATE OR REPLACE FUNCTION pkg_lock.lockcommon(p_action varchar, p_lock_obj jsonb, p_elapsed_time integer,
    OUT p_ref_cursor refcursor) LANGUAGE plpgsql AS $$
DECLARE
    v_obj lock_rec := jsonb_populate_record(NULL::lock_rec, p_lock_obj);
    v_rec lock_rec;
    v_err_code varchar;
    v_err_msg varchar;
BEGIN
    PERFORM pg_advisory_xact_lock(hashtext(v_obj.tbl_name || '/' || v_obj.row_id));
    SELECT * INTO v_rec FROM lock_rec WHERE tbl_name = v_obj.tbl_name AND row_id = v_obj.row_id;
    IF v_rec.lock_by <> v_obj.lock_by AND v_rec.updt_stamp > localtimestamp - make_interval(mins => p_elapsed_time) THEN
        v_err_code := '20100';
        v_err_msg := 'Record locked by ' || v_rec.lock_by;
    ELSIF upper(p_action) = 'ACQUIRE' THEN
        INSERT INTO lock_rec (tbl_name, row_id, seq_no, lock_by, updt_stamp, group_key, process_typ, agent_uid,
                              session_uid, program, client_ip)
        VALUES (v_obj.tbl_name, v_obj.row_id, v_obj.seq_no, v_obj.lock_by, localtimestamp, v_obj.group_key,
                v_obj.process_typ, v_obj.agent_uid, v_obj.session_uid, v_obj.program, v_obj.client_ip)
        ON CONFLICT (tbl_name, row_id) DO UPDATE SET (seq_no, lock_by, updt_stamp, group_key, process_typ, agent_uid,
            session_uid, program, client_ip) = (EXCLUDED.seq_no, EXCLUDED.lock_by, EXCLUDED.updt_stamp,
            EXCLUDED.group_key, EXCLUDED.process_typ, EXCLUDED.agent_uid, EXCLUDED.session_uid, EXCLUDED.program,
            EXCLUDED.client_ip)
        RETURNING * INTO v_rec;
    ELSIF upper(p_action) = 'RELEASE' THEN
        DELETE FROM lock_rec WHERE tbl_name = v_obj.tbl_name AND row_id = v_obj.row_id RETURNING * INTO v_rec;
    END IF;
    OPEN p_ref_cursor FOR SELECT v_rec.lock_uid AS lock_uid, v_rec.lock_by AS lock_by,
        v_rec.process_typ AS process_typ, v_rec.agent_uid AS agent_uid, v_rec.session_uid AS session_uid,
        v_rec.program AS program, v_rec.client_ip AS client_ip, v_err_code AS err_code, v_err_msg AS err_msg;
END $$;
